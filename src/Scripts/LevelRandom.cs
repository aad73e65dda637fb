/*
 * Shows one of four level objects chosen at random and, through DoStart, switches to its paired
 * level: 0 pairs with 2 and 1 pairs with 3. It also holds the sound setup, clips, LifeHUD and
 * levelCount used by PuzzleScript.
 */
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using UnityEngine;

public class LevelRandom : MainGameScript
{
    public LifeHUD lifeHUD;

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

    public GameObject[] Levels;

    private Randomizer levelRandom;
    private int levelIndex;

    [HideInInspector]
    public int levelCount;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        // The result indexes Levels directly, so Levels needs an entry for every value drawn;
        // DoStart maps only 0 to 3.
        levelRandom = new Randomizer(0, 3, true);

        levelIndex = levelRandom.getRandom(false);

        Levels[levelIndex].SetActive(true);
    }

    /// <summary>
    /// E.g. starting on level 1 hides it and shows level 3. levelIndex itself is left unchanged,
    /// and any other value would show Levels[0].
    /// </summary>
    public void DoStart()
    {
        int nextLevelIndex = 0;

        if(levelIndex == 0)
        {
            nextLevelIndex = 2;
        }

        if (levelIndex == 1)
        {
            nextLevelIndex = 3;
        }

        if (levelIndex == 2)
        {
            nextLevelIndex = 0;
        }

        if (levelIndex == 3)
        {
            nextLevelIndex = 1;
        }


        Levels[levelIndex].SetActive(false);
        Levels[nextLevelIndex].SetActive(true);
    }
}
