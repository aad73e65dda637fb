/*
 * Runs a puzzle in which one piece from puzzle_parts, shown at a random rotation, must be turned
 * upright with the button and then placed by clicking its slot in cadru_parts. A correct click
 * tweens the piece onto the slot, fades the slot in and disables its collider. A wrong slot or
 * wrong rotation costs a life and blocks that slot until the piece is rotated or replaced. Once
 * usedParts reaches maxParts the round ends: levelCount rises, and either LevelRandom.DoStart
 * shows the paired level or, on the second completion, die(1) is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;


public class PuzzleScript : MonoBehaviour
{

    /// <summary>
    /// A child index here must match the slot's index in cadru_parts, since partIndex is used for
    /// both.
    /// </summary>
    public ObjectSequence puzzle_parts;
    public GameObject[] cadru_parts;

    public GameObject button;

    public Transform effectPosition;
    public ParticleSystemCleaner goodEffect;

    private Randomizer partRandom;
    int partIndex;
    /// <summary>
    /// Indices already shown this round; NextPart never repeats one, and the list is cleared when
    /// the round ends.
    /// </summary>
    List<int> usedParts = new List<int>();

    /// <summary>
    /// Slots already clicked wrongly for the current piece and rotation; clicks on them are ignored
    /// so a life is lost only once.
    /// </summary>
    List<GameObject> alreadyClicked;

    bool canClick = true;

    public LevelRandom level;

    private Randomizer levelRandom;

    /// <summary>
    /// The round ends once usedParts holds this many indices.
    /// </summary>
    private int maxParts = 10;

    // Start is called before the first frame update
    void Start()
    {
        partRandom = new Randomizer(0, 9, true);

        foreach (GameObject part in cadru_parts)
        {
            part.GetOrAddComponent<MouseEventSystem>().MouseEvent += clickedPart;
        }

        button.GetOrAddComponent<MouseEventSystem>().MouseEvent += RotatePuzzlePart;
        
        alreadyClicked = new List<GameObject>();

        NextPart();
    }

    void clickedPart(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.LEFT_CLICK && canClick && !alreadyClicked.Contains(target))
        {
            int targetIndex = Array.IndexOf(cadru_parts, target);

            // eulerAngles.z reads in the range 0 to 360, so upright is accepted within one degree
            // either side of 0.
            if (targetIndex == partIndex && (puzzle_parts.CurrentChild.transform.eulerAngles.z >= 359 || puzzle_parts.CurrentChild.transform.eulerAngles.z <= 1))
            {

                canClick = false;

                level.sManager.Play(level.clickFXClip);

                alreadyClicked = new List<GameObject>();

                // The piece fades out while it moves onto the slot over 0.3 s; the slot fades in
                // only after the move completes.
                puzzle_parts.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 0.3f).SetEase(Ease.Linear);
                puzzle_parts.CurrentChild.transform.DOMove(cadru_parts[targetIndex].transform.position, 0.3f).SetEase(Ease.Linear).OnComplete(delegate () {
                    cadru_parts[targetIndex].GetComponent<SpriteRenderer>().DOFade(1, 0.3f).SetEase(Ease.Linear);
                });
                // Disabling the collider stops the placed slot from taking further clicks.
                cadru_parts[targetIndex].GetComponent<PolygonCollider2D>().enabled = false;

                // NextPart has already added the current index, so with 10 parts the tenth correct
                // placement ends the round.
                if (usedParts.Count >= maxParts)
                {
                    level.sManager.Play(level.goodFXClip);

                    Debug.Log("END LEVEL");

                    Instantiate<ParticleSystemCleaner>(goodEffect, effectPosition.position, Quaternion.identity);

                    // The counter lives on LevelRandom so it persists across the switch to the
                    // paired level; two completed rounds end the game.
                    level.levelCount++;
                    usedParts.Clear();

                    if (level.levelCount >= 2)
                    {
                        canClick = false;
                        // Stops a pending NextLevelInstance or NextPart from reopening input after
                        // the game has ended.
                        StopAllCoroutines();
                        CancelInvoke();
                        Debug.Log("END GAME GOOD");
                        level.die(1);
                    }
                    else
                    {
                        StartCoroutine(NextLevelInstance());
                    }
                }
                else
                {
                    // canClick stays false for the second until NextPart sets it again.
                    Invoke("NextPart", 1);
                }
            }
            else
            {
                level.sManager.Play(level.badFXClip);

                if (level.lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    level.die(0);
                    return;
                }

                // Only reached while lives remain; it marks the slot so repeated clicks on it cost
                // nothing.
                alreadyClicked.Add(target);

            }
        }
    }

    /// <summary>
    /// Waits four seconds before switching levels; input stays locked from the correct click until
    /// then.
    /// </summary>
    IEnumerator NextLevelInstance()
    {
        yield return new WaitForSeconds(4f);
        level.DoStart();
        canClick = true;
    }

    /// <summary>
    /// Draws until an unused index appears, then shows that child at -180, -90 or 90 degrees, which
    /// read as 180, 270 or 90. The piece therefore never starts upright and needs 2, 1 or 3 presses
    /// of the button.
    /// </summary>
    void NextPart()
    {
        canClick = true;

        do
        {
            partIndex = partRandom.getRandom(false);
        } while (usedParts.Contains(partIndex));


        usedParts.Add(partIndex);

        puzzle_parts.setCurrentChildIndex(partIndex);

        Vector3 euler = puzzle_parts.CurrentChild.transform.eulerAngles;

        float[] possAngles = { -180, -90, 90 };

        int index = UnityEngine.Random.Range(0, possAngles.Length);

        euler.z = possAngles[index];

        puzzle_parts.CurrentChild.transform.eulerAngles = euler;
    }

    /// <summary>
    /// Each press adds 90 degrees, e.g. 90 becomes 180, then 270, then 0, which is upright.
    /// Clearing alreadyClicked lets slots that were wrong for the old rotation be tried again.
    /// </summary>
    void RotatePuzzlePart(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.LEFT_CLICK && canClick)
        {

            level.sManager.Play(level.clickFXClip);

            puzzle_parts.CurrentChild.transform.Rotate(0, 0, 90);

            alreadyClicked = new List<GameObject>();
        }
    }

}
