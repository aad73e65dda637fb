/*
 * Registers the scene's sound effects and shows the current entry of levels, hiding the one before
 * it. It exposes the life display, sound manager and clips publicly, and EndGame reports a win.
 */
using UnityEngine;
using EduUtils.Interface;
using UnityEngine.SceneManagement;
using EduUtils.Sound;

public class LevelChanger : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    public GameObject[] levels;

    [HideInInspector] public int index = 0;

    [HideInInspector]public SoundManager sManager;
    [HideInInspector]public SoundClip goodFXClip;
    [HideInInspector]public SoundClip badFXClip;
    [HideInInspector]public SoundClip clickFXClip;

    public void Start()
    {
        //Sound init
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        levels[index].SetActive(true);
        // Only the directly preceding level is hidden, and index 0 has no predecessor to hide.
        if (index > 0)
        {
            levels[index - 1].SetActive(false);
        }
    }

    public void EndGame()
    {
        Debug.Log("END GAME GOOD");
        die(LevelResult.WIN);
    }
}
