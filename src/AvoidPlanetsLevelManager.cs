/*
 * Plays AvoidPlanets level prefabs one at a time and turns each level's sound codes into clips and
 * lost lives. Start registers the clips, hooks the replay button and spawns the first level. A
 * success advances the index and a failure keeps it; either way the next instance spawns after
 * levelDelay. Going past the last level ends the game with die(1), and running out of lives ends
 * it with die(0).
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Interface;

/// <summary>
/// SOUNDS:
/// 0 -> BAD
/// 1 -> GOOD
/// 2 -> HUM
/// </summary>

public class AvoidPlanetsLevelManager : MainGameScript
{
    public LifeHUD lifeHUD;

    public float levelDelay = 1f;

    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;

    private SoundManager sManager;
    private SoundClip clickFXClip, goodFXClip, badFXClip;

    public AvoidPlanets[] levels;
    public int currentLevelIndex = 0;

    public GameObject replayButton;

    [ReadOnly]
    public AvoidPlanets currentLevel;

    [ReadOnly]
    public bool canClick = true;


    private void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;

        addNextLevel();
    }

    private void addNextLevel()
    {
        if (currentLevelIndex >= levels.Length) // conditia de castig
        {
            Debug.Log("End game good!");
            die(1); //aici trateaza sfarsitul daca incearca sa faca mai multe jocuri decat are

            return;
        }

        // The old instance is destroyed before its replacement is created, so only one level
        // exists at a time.
        if (currentLevel != null)
            Destroy(currentLevel.gameObject);

        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);
        currentLevel.AvoidPlanetsLevelDone += levelDone;
        currentLevel.DoSound += DoSound;

        canClick = true;
    }

    private void ReplayLevel(GameObject target, MouseEventType type)
    {
        // A replay reloads the same index, because currentLevelIndex is unchanged. It is refused
        // while a level is loading or its crash effect is still playing.
        if (type == MouseEventType.CLICK && canClick == true && currentLevel.hasExploded == false)
        {
            canClick = false;

            addNextLevel();
        }
    }

    private void levelDone(bool loadNextLevel = true)
    {
        canClick = false;
        if (loadNextLevel)
            currentLevelIndex++;
        
        // Invoke finds the method by its name string, so renaming addNextLevel would break this
        // delayed call.
        Invoke("addNextLevel", levelDelay);
    }

    public void DoSound(int soundType)
    {
        if(soundType == 1)
        {
            sManager.Play(goodFXClip);
        }
        else if(soundType == 0)
        {
            sManager.Play(badFXClip);

            // Only code 0 costs a life. When none remain, the level is destroyed and canClick
            // stays off, so no replay can start after die(0).
            if(lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                if (currentLevel != null)
                {
                    Destroy(currentLevel.gameObject);
                    currentLevel = null;
                }
                die(0); //aici trateaza loose

                return;
            }

        }
        else
        {
            sManager.Play(clickFXClip);
        }
    }
}
