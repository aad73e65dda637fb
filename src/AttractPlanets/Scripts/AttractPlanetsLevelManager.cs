/*
 * Plays the AttractPlanets prefabs in order. It instantiates a fresh copy of
 * levels[currentLevelIndex], subscribes to its completion and sound events, and moves on after
 * levelDelay. The replay button rebuilds the copy at the same index. Once the index passes the
 * last prefab, die(1) is called a single time.
 */
using UnityEngine;
using EduUtils;
using EduUtils.Events;

public class AttractPlanetsLevelManager : EduUtils.Interface.MainGameScript
{
    public float levelDelay = 1f;
    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AttractPlanets[] levels;
    [ReadOnly]
    public bool canClick = true;
    public int currentLevelIndex;
    public GameObject replayButton;

    [ReadOnly]
    public AttractPlanets currentLevel;
    private bool wasEndGame;

    private EduUtils.Sound.SoundManager sManager;
    private EduUtils.Sound.SoundClip clickFXClip;
    private EduUtils.Sound.SoundClip goodFXClip;
    private EduUtils.Sound.SoundClip badFXClip;

    // Use this for initialization
    void Start ()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Replay is handled by ReplayLevel, which calls addNextLevel without changing the index.
        replayButton.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(ReplayLevel);
        addNextLevel();
    }
    
    void addNextLevel()
    {
        if (wasEndGame)
            return;

        // With three prefabs, index 3 reaches this branch. wasEndGame then blocks any later call.
        if (currentLevelIndex >= levels.Length)
        {
            wasEndGame = true;
            Debug.Log("End game good!");
            die(1);
            return;
        }

        if(currentLevel != null)
        {
            // The previous copy is destroyed before the next one is created, so only one level
            // exists at a time.
            Destroy(currentLevel.gameObject);
        }
        currentLevel = Instantiate<AttractPlanets>(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);
        currentLevel.AttractPlanetsLevelDone += levelDone;
        currentLevel.DoSound += DoSound;
        canClick = true;
    }

    void ReplayLevel(GameObject target, MouseEventType type)
    {
        // Both flags must allow clicks, so replay is refused during the level-change delay and
        // after the level completes.
        if (type == MouseEventType.EventClick && canClick && currentLevel.canClick)
        {
            canClick = false;
            addNextLevel();
        }
    }

    void levelDone()
    {
        canClick = false;
        // move to the next level
        currentLevelIndex++;
        // Invoke looks the method up by name, so renaming addNextLevel breaks this call silently.
        Invoke("addNextLevel", levelDelay);
    }

    /// <summary>
    /// Code 1 plays the good sound and code 0 the bad sound. Any other code, such as the 2 that
    /// AttractPlanets sends, plays the click sound.
    /// </summary>
    public void DoSound(int soundType)
    {
        if(soundType == 1)
        {
            sManager.Play(goodFXClip);
        }
        else if (soundType == 0)
        {
            sManager.Play(badFXClip);
        }
        else
        {
            sManager.Play(clickFXClip);
        }
    }
}
