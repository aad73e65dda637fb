/*
 * Runs a dodge-and-collect round. After setup, it repeatedly spawns either a meteor or a magic
 * pickup at a fixed start point and tweens it down to a random spot. Mouse clicks in the lower
 * half of the screen turn the ship holder toward the click. The ship's trigger callback decides
 * the outcome: each meteor costs a life and each pickup grows the progress bar. It calls die(0)
 * when lives reach zero and die(1) when the bar is full. The public canClick flag gates input both
 * here and in ShipKeyboardController, so both input paths stop once either end is reached.
 */
using System.Timers;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.Sound;

public class AvoidMeteorits : MainGameScript
{	
    /// <summary>
    /// Start divides 1 by this to get how much each pickup grows the progress bar.
    /// </summary>
    public int toAsk = 10;
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;

    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner badEffectPrefab;

    public Camera cam;

    public GameObject meteorPrefab;
    public GameObject magicPrefab;
    public GameObject ship;
    public Transform shipHolder;
    public Transform progressBar;

    public Transform meteorStartPosition;

    public float meteorPositionY = -2.34f;
    public float launchMeteorTimer = 2.0f;
    public float meteorMoveTimer = 3.0f;
    public float shipRotateSpeed = 0.3f;
    public float angleRotateWithKeyboard = 10;

    public bool canClick = false;
    Randomizer rndMeteor;
    float progressBarIncreaseRate;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Outcomes are handled by subscribing to trigger events on the ship, not on the spawned
        // objects.
        ship.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += new ColliderEventSystem.ColliderDelegate(ShipTriggerEntered);

        // With toAsk 10, each pickup adds 0.1 to the bar's y scale.
        progressBarIncreaseRate = 1.0f / toAsk;
        rndMeteor = new Randomizer(0, 2);

        putQ();
    }

    void ShipTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("meteorit"))
        {
            sManager.Play(badFXClip);

            // The tween runs on the meteor's parent, which is also the object destroyed here, so
            // it is killed first to stop its OnComplete from destroying it again.
            other.transform.parent.DOKill();

            Instantiate(badEffectPrefab, other.transform.position, Quaternion.identity);
            Destroy(other.transform.parent.gameObject);
            // decreaseLifes returns the lives left, and only a result of exactly 0 ends the game.
            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                die(0);
            }
        }
        else if (other.name.Contains("Magic"))
        {
            sManager.Play(goodFXClip);

            other.transform.DOKill();

            Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
            // The bar grows along y only and is capped at 1 so it never overshoots the full mark.
            float currentValue = progressBar.localScale.y + progressBarIncreaseRate;
            if (currentValue > 1)
                currentValue = 1;

            progressBar.localScale = new Vector3(progressBar.localScale.x, currentValue, progressBar.localScale.z);
            if (currentValue >= 1)
            {
                // Stops further LaunchMeteor calls once the game is won.
                CancelInvoke();
                canClick = false;
                Debug.Log("END GAME GOOD");
                die(1);
            }
        }
    }

    void putQ()
    {
        // The first launch comes after half a second, then one every launchMeteorTimer seconds
        // until CancelInvoke.
        InvokeRepeating("LaunchMeteor", .5f, launchMeteorTimer);
        canClick = true;
    }

    void LaunchMeteor()
    {
        GameObject objectToLaunch = null;
        // Roughly 70% of launches are meteors and 30% are magic pickups.
        if (UnityEngine.Random.value <= 0.7f)
        {
            objectToLaunch = Instantiate(meteorPrefab, meteorStartPosition.position, Quaternion.identity);
            objectToLaunch.GetComponent<ObjectSequence>().setCurrentChildIndex(rndMeteor.getRandom());
        }
        else
        {
            objectToLaunch = Instantiate(magicPrefab, meteorStartPosition.position, Quaternion.identity);
        }

        // Scale and move share meteorMoveTimer and the InQuad ease, so the object reaches full
        // size as it arrives at its landing spot. It is destroyed there if the ship never touched
        // it.
        objectToLaunch.transform.DOScale(Vector3.one, meteorMoveTimer).SetEase(Ease.InQuad);
        Vector3 targetPosition = new Vector3(UnityEngine.Random.Range(-9.0f, 9.0f), meteorPositionY, 0);
        objectToLaunch.transform.DOMove(targetPosition, meteorMoveTimer).SetEase(Ease.InQuad).OnComplete(() =>
        {
            Destroy(objectToLaunch);
        });
    }

    void Update()
    {
        if (!canClick)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            // Any click stops the current rotation, even one in the upper half that is then
            // ignored.
            shipHolder.DOKill();
            Vector3 clickPosition = cam.ScreenToWorldPoint(Input.mousePosition);
            if (clickPosition.y > 0) //do not allow launch above center of screen
                return;
            clickPosition.z = 0;

            Vector3 dir = clickPosition - shipHolder.position;
            dir.Normalize();
            // Takes the angle of the vector from the click back to the ship, shifted by -90. A
            // click directly below gives dir (0,-1) and atan2(1, 0) = 90, so the holder rotates to
            // 0.
            float angle = Mathf.Atan2(-1 * dir.y, -1 * dir.x) * Mathf.Rad2Deg;
            angle = angle - 90;

            shipHolder.DORotate(new Vector3(0, 0, angle), shipRotateSpeed).SetEase(Ease.Linear);
        }
    }
}
