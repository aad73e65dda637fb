/*
 * Runs the round-level flow of a bridge game. Start resets the SoundManager, registers the effect
 * clips and one voice clip per speechFX entry, hooks the relisten button and calls putQ for the
 * first question. Each putQ moves to the next bridge and picks a shape index not used before. It
 * then plays that shape's voice clip, enables the bridge's PassTheBridgeSafely and pans boxCamera
 * to it. PassTheBridgeSafely reads shapesIndex and the clips from here, and calls putQ or die when
 * a bridge ends.
 */
using System.Collections.Generic;
using EduUtils.Interface;
using UnityEngine;
using EduUtils.GameUtil;
using UnityEngine.UI;
using EduUtils.Sound;
using TMPro;
using EduUtils.Events;
using DG.Tweening;

public class BriddgeScript : MainGameScript {

    public LifeHUD lifeHUD;


    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip[] speechFX;
    public GameObject reListenBtn;

    public Camera boxCamera;
    public GameObject[] briddges;

    /// <summary>
    /// Starts at -1 so the first putQ lands on briddges[0].
    /// </summary>
    [HideInInspector]
    public int currentBriddgeIndex = -1;
    /// <summary>
    /// Shape indices already asked in earlier questions, so no shape repeats across bridges.
    /// </summary>
    List<int> usedShapes = new List<int>();

    [HideInInspector] public int shapesIndex;

    Randomizer shapeRandom;


    public SoundManager sManager;
    public SoundClip goodFXClip;
    public SoundClip badFXClip;
    SoundClip[] speechFXClip;

    AudibleSound reListenSound;

    /// <summary>
    /// Read-only view of the base class's gameIsDead flag.
    /// </summary>
    public bool isDead {
        get {
            return gameIsDead;
        }
    }


    public void Start() {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        speechFXClip = new SoundClip[speechFX.Length];
        for(int i = 0; i < speechFX.Length; i++) {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }
        reListenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(RelistenButtonClicked);
        putQ();
    }
    private void RelistenButtonClicked(GameObject target, MouseEventType type) {
        if(type == MouseEventType.CLICK) {
            // Replays the current question's voice clip unless it is still playing; putQ
            // overwrites reListenSound, so this always refers to the latest question.
            if(reListenSound != null) {
                if (!reListenSound.isPlaying) reListenSound.Play();
            }
            else {
                reListenSound = sManager.Play(speechFXClip[shapesIndex]);
            }
        }
    }

    public void putQ() {
        currentBriddgeIndex++;
        shapeRandom = new Randomizer(0, 3, true);
        // Redraws until the index is not in usedShapes.
        do {
           shapesIndex = shapeRandom.getRandom(false); 
        }
        while (usedShapes.Contains(shapesIndex));
        
        usedShapes.Add(shapesIndex);
        reListenSound = sManager.Play(speechFXClip[shapesIndex]);
        // shapesIndex is set before the component is enabled, so its Start sees this question's
        // shape.
        briddges[currentBriddgeIndex].GetComponent<PassTheBridgeSafely>().enabled = true;
        // Pans only on x to the bridge over 2 s, easing out, after a 0.5 s delay.
        boxCamera.transform.DOMoveX(briddges[currentBriddgeIndex].transform.position.x, 2).SetEase(Ease.OutQuad).SetDelay(0.5f);
    }

}
