/*
 * Plays a list of DoubleTrouble level prefabs in order. Start resets the SoundManager, registers
 * the three clips the levels play through this object, wires the replay button and creates the
 * first level. Each level's DoubleTroubleLevelDone advances currentLevelIndex, and after
 * levelDelay seconds addNextLevel destroys the old instance and creates the next one; past the
 * last level it calls die(1). Replay calls addNextLevel without advancing, so the current level is
 * rebuilt fresh from its prefab.
 */
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using EduUtils.Sound;
using EduUtils.Interface;

public class DoubleTroubleLevelManager : MainGameScript
{
    public LifeHUD lifeHUD;

    public float levelDelay = 1.0f;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    [HideInInspector]
    public SoundManager sManager;
    [HideInInspector]
    public SoundClip goodFXClip;
    [HideInInspector]
    public SoundClip badFXClip;
    [HideInInspector]
    public SoundClip clickFXClip;

    public DoubleTrouble[] levels;
    public GameObject replayButton;

    public int currentLevelIndex = 0;

    /// <summary>
    /// Blocks replay between a finished level and its successor, and during a replay.
    /// </summary>
    [ReadOnly]
    public bool canClick = true;

    [ReadOnly]
    public DoubleTrouble currentLevel;

    // Use this for initialization
    void Start()
    {
        // Resetting before getInstance means this scene's clips are registered from scratch.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;
        addNextLevel();
    }

    void addNextLevel()
    {
        // E.g. with 3 levels, finishing the third raises the index to 3, so this branch ends the
        // game.
        if (currentLevelIndex >= levels.Length)
        {
            Debug.Log("End game good!");
            die(1);
        }
        else
        {
            if (currentLevel != null)
            {
                Destroy(currentLevel.gameObject);
            }

            // A fresh copy of the prefab is made each time, so replay starts with every star,
            // obstacle and random choice renewed.
            currentLevel = Instantiate(levels[currentLevelIndex]);
            currentLevel.gameObject.SetActive(true);
            currentLevel.DoubleTroubleLevelDone += levelDone;
            canClick = true;
        }
    }

    void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.LEFT_CLICK && canClick)
        {
            canClick = false;
            addNextLevel();
        }
    }

    /// <summary>
    /// Input is locked while the delay runs. Invoke looks up addNextLevel by name, so renaming that
    /// method breaks the transition.
    /// </summary>
    void levelDone()
    {
        canClick = false;
        currentLevelIndex++;
        Invoke("addNextLevel", levelDelay);
    }
}
