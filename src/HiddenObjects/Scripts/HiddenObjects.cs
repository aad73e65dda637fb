/*
 * Runs a hidden-object game over rounds. Each round picks a level and a child layout, then shows
 * the same randomly chosen item in each paired slot of the top panel and the hidden-position
 * sequence. Clicking a hidden copy moves it onto its top-panel counterpart and fades it out while
 * the counterpart fades in. When all copies are found, the white background fades in and the round
 * is hidden. The game then either starts another round or, after the second round, calls die(1).
 * Left clicks that hit no 2D collider play the bad sound.
 */
using DG.Tweening;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HiddenObjects : EduUtils.Interface.MainGameScript
{
    /// <summary>
    /// Holds the indices into hiddenSequence found in the current round. It is cleared between
    /// rounds and compared against hiddenSequence.Length.
    /// </summary>
    List<int> foundObjects = new List<int>();
    /// <summary>
    /// Persists across rounds, so the redraw loop in DoStart only accepts a level index not used
    /// before.
    /// </summary>
    List<int> usedLevels = new List<int>();
    public AudioClip goodFX;
    public AudioClip badFX;
    public ObjectSequence Levels;

    Randomizer levelRandom;
    Randomizer levelChildRandom;
    Randomizer topObjectsRandom;

    int levelIndex;
    int lvlChildIndex;
    /// <summary>
    /// Set as lvlChildIndex + 2 in DoStart.
    /// </summary>
    int hiddenIndex;
    bool canClick = true;

    ObjectSequence[] hiddenSequence;
    ObjectSequence[] TupPogoChilds;
    List<GameObject> hiddenObjects = new List<GameObject>();
    /// <summary>
    /// Counts finished rounds; a round ending while this is 1 ends the game.
    /// </summary>
    int asked;
    public GameObject WhiteBg;
    public GameObject goodEffect;

    Transform TupPogo;
    Transform hiddenPositions;

    public EduUtils.Sound.SoundManager sManager;
    private EduUtils.Sound.SoundClip goodFXClip;
    private EduUtils.Sound.SoundClip badFXClip;


    void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        levelRandom = new Randomizer(0, 1, true);
        levelChildRandom = new Randomizer(0, 1, true);
        topObjectsRandom = new Randomizer(0, 9, true);
        DoStart();
        
    }
    void DoStart()
    {
        // Fades the white cover out so the new round shows.
        WhiteBg.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetEase(Ease.Linear);
        List<int> usedTopIndexes = new List<int>();
        List<int> usedChildIndexes = new List<int>();

        do
        {
            levelIndex = levelRandom.getRandom();
        } while (usedLevels.Contains(levelIndex));

        usedLevels.Add(levelIndex);

        // Selects the chosen level; the two lookups below read its children.
        Levels.setCurrentChildIndex(levelIndex);
        
        do
        {
            lvlChildIndex = levelChildRandom.getRandom();
        } while (usedChildIndexes.Contains(lvlChildIndex));

        usedChildIndexes.Add(lvlChildIndex);
        // The top panel is child lvlChildIndex of the level and the hidden set is child
        // lvlChildIndex + 2. For example, lvlChildIndex 1 gives top panel child 1 and hidden set
        // child 3.
        TupPogo = Levels.CurrentChild.transform.GetChild(lvlChildIndex);

        hiddenIndex = lvlChildIndex + 2;
        hiddenPositions = Levels.CurrentChild.transform.GetChild(hiddenIndex);
        hiddenPositions.gameObject.SetActive(true);
        hiddenSequence = hiddenPositions.GetComponentsInChildren<ObjectSequence>();
        
        TupPogo.gameObject.SetActive(true);

        TupPogoChilds = TupPogo.GetComponentsInChildren<ObjectSequence>();

        int topIndex = 0;
        // Slot i of the top panel and slot i of the hidden set show the same distinct random
        // child, which pairs them by position. This requires at least as many hidden sequences as
        // top slots.
        for (int i = 0; i < TupPogoChilds.Length; i++)
        {
            do
            {
                // Redraws until topIndex is unused in this round, so no item appears twice.
                topIndex = topObjectsRandom.getRandom();
            } while (usedTopIndexes.Contains(topIndex));
            usedTopIndexes.Add(topIndex);
            TupPogoChilds[i].setCurrentChildIndex(topIndex);      
            
            hiddenSequence[i].setCurrentChildIndex(topIndex);
            hiddenSequence[i].gameObject.GetOrAddComponent<EduUtils.Events.SequenceMouseEvent>().MouseEvent += new EduUtils.Events.GenericMouseEvent<ObjectSequence>.MouseDelegate(ClickedHiddenObject);
            hiddenObjects.Add(hiddenSequence[i].gameObject);
        }
        canClick = true;

    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A zero direction makes the raycast test only the point under the cursor. A hit is
            // only logged; a miss plays the bad sound.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {

                Debug.Log(hit.collider.name);
            }
            else
            {
                Debug.Log("wrong click");
                sManager.Play(badFXClip);
            }
        }

    }




    void ClickedHiddenObject(ObjectSequence target, EduUtils.Events.MouseEventType type)
    {
        
        if (type == EduUtils.Events.MouseEventType.EventClick)
        {
            if (canClick)
            {
                // Further clicks are blocked until doGoodClick's one-second animation ends.
                canClick = false;
                // The index into hiddenSequence also selects the matching TupPogoChilds slot.
                int targetIndex = System.Array.IndexOf(hiddenSequence, target);
                foundObjects.Add(targetIndex);
                StartCoroutine(doGoodClick(targetIndex));
                sManager.Play(goodFXClip);
                Instantiate(goodEffect, hiddenSequence[targetIndex].transform.position, Quaternion.identity);
            }

        }
    }

    IEnumerator doGoodClick(int targetIndex)
    {

        // A higher sorting layer keeps the found item visible while it moves over the top panel.
        hiddenSequence[targetIndex].CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground8";
        hiddenSequence[targetIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 0.9f).SetDelay(0.5f).SetEase(Ease.Linear);
        // After a 0.5 second delay, the item moves over 0.5 seconds onto its counterpart's
        // position.
        hiddenSequence[targetIndex].transform.DOMove(TupPogoChilds[targetIndex].CurrentChild.transform.position, 0.5f).SetDelay(0.5f).SetEase(Ease.Linear);
        TupPogoChilds[targetIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 1f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1f);
        // After one second the item is deactivated, although its 0.9 second fade began at 0.5
        // seconds and is not yet finished.
        hiddenSequence[targetIndex].gameObject.SetActive(false);
            
            canClick = true;
            // The round ends when the number of found indices equals the number of hidden slots.
            if (foundObjects.Count == hiddenSequence.Length)
            {

                Debug.Log("END LEVEL GOOD");
                hiddenIndex = 0;
                // After a 2 second pause, the white cover fades in over 0.5 seconds. Hiding the
                // panels and choosing the next step wait until that fade completes.
                WhiteBg.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.Linear).SetDelay(2f).OnComplete(()=>
                {
                    TupPogo.gameObject.SetActive(false);
                    hiddenPositions.gameObject.SetActive(false);
                    if (asked >=1)
                {
                    Debug.Log("END GAME GOOD");
                    die(1);
                    WhiteBg.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.Linear);
                    canClick = false;
                    return;
                }
                    
                    // Otherwise the cover fades out, the found list and round counter are updated,
                    // and DoStart builds the next round.
                    WhiteBg.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetDelay(0.5f).SetEase(Ease.Linear);
                    foundObjects.Clear();
                    asked += 1;
                    DoStart();
                });
               
            }
            
         
    }
}
