/*
 * Runs a board game: two clickable zaruri objects are rolled, the player clicks one, and the pig
 * moves that many faces along numberFaces. Start picks one hole in each equal slice of the board,
 * colours it and starts the roll. ZarClicked tweens the pig forward, and CheckIfGoodNumberFace
 * judges where it lands once the tween ends. Moving past the last face wins the game. A hole costs
 * a life and drops the pig before ResetPigPosition returns it to its previous face. Any other face
 * starts a new roll. canClick is raised when a roll finishes and lowered on the next click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using System;
using EduUtils.Common.ThreadTracker;
using EduUtils.Visual;
using EduUtils.Interface;
using UnityEngine.Events;
using DG.Tweening;

public class PullPigOnMoon : MainGameScript
{
    public LifeHUD lifeHUD;

    public float pigFallY = -6f;
    public float pigFallSpeed = 1f;

    public int holes = 6;

    public float pigSegmentMoveSpeed = 1f;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;


    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner badEffectPrefab;

    public CamController camController;
    public Transform pigTransform;
    public Transform pigBodyTransform;
    public ObjectSequence pigSequence;
    public ObjectSequence[] zaruri;

    public SpriteRenderer[] numberFaces;
    public SpriteRenderer numberFace0;
    public SpriteRenderer robotSpriteRenderer;
    public Transform lastNumberFaceTransform;

    public GameObject rope;

    public Color holeColor;

    /// <summary>
    /// -1 means the pig is still at its start position before the first face; oldPigPosition keeps
    /// the face it left, so a fall can send it back there.
    /// </summary>
    private int currentPigPosition = -1;
    private int oldPigPosition = -1;

    /// <summary>
    /// Indices of numberFaces that act as holes.
    /// </summary>
    private List<int> badNumberFaces;

    private Vector3 pigInitialPosition;

    public bool canClick = false;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip, clickFXClip;

    private void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        pigInitialPosition = pigTransform.position;

        foreach (ObjectSequence os in zaruri)
            os.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += ZarClicked;


        badNumberFaces = new List<int>();

        // generate bad number faces here
        int division = numberFaces.Length / holes;

        for (int i = 0; i < holes; i++)
        {
            int badNumberFaceIndex;

            do
            {
                badNumberFaceIndex = UnityEngine.Random.Range(i * division, i * division + division);
            } while (badNumberFaceIndex == numberFaces.Length - 1);

            badNumberFaces.Add(badNumberFaceIndex);
        }

        for (int i = 0; i < holes; i++)
        {
            numberFaces[badNumberFaces[i]].color = holeColor;
        }

        putQ();
    }

    void ZarClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick == true)
        {
            canClick = false;
            sManager.Play(clickFXClip);

            ShowOrHideZaruri(false);

            oldPigPosition = currentPigPosition;

            // Child index 0 to 5 gives a move of 1 to 6 faces; from -1, child index 2 moves the
            // pig to face 2.
            int diceValue = target.CurrentChildIndex + 1;
            currentPigPosition = currentPigPosition + diceValue;

            Vector3 moveTargetVector;

            // Any position past the end targets lastNumberFaceTransform instead of indexing the
            // array.
            if (currentPigPosition >= numberFaces.Length)
            {
                // The pig is placed 1.29 units above the face's position rather than at it.
                moveTargetVector = new Vector3(lastNumberFaceTransform.position.x, lastNumberFaceTransform.position.y + 1.29f, 0);
            }
            else
                moveTargetVector = new Vector3(numberFaces[currentPigPosition].transform.position.x, numberFaces[currentPigPosition].transform.position.y + 1.29f, 0);

            // pigSequence shows child 1 during a move, child 2 during a fall and child 0 whenever
            // the zaruri are shown or hidden.
            pigSequence.setCurrentChildIndex(1);

            // The duration is pigSegmentMoveSpeed seconds per face, so a move of 3 at the default
            // of 1 takes 3 seconds; the landing is checked only when the tween completes.
            pigTransform.DOMove(moveTargetVector, pigSegmentMoveSpeed * diceValue).SetEase(Ease.Linear).OnComplete(CheckIfGoodNumberFace);
        }
    }

    private void CheckIfGoodNumberFace()
    {
        // meteorite
        if (currentPigPosition >= numberFaces.Length)
        {
            sManager.Play(goodFXClip);
            GameObject.Instantiate(goodEffectPrefab, pigBodyTransform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
            return;
        }

        if (badNumberFaces.Contains(currentPigPosition) == true)
        {
            GameObject.Instantiate(badEffectPrefab, pigTransform.position, Quaternion.identity);
            Debug.Log("PIG FELL DOWN");

            sManager.Play(badFXClip);

            // With no lives left the game ends at once, and the fall and reset are skipped.
            if (lifeHUD.decreaseLifes() == 0)
            {

                canClick = false;
                Debug.Log("END GAME BAD");
                die(0);

                return;
            }

            // The face's parent and local position are saved so ResetPigPosition can undo the
            // reparenting below.
            Transform numberFaceOldParent = numberFaces[currentPigPosition].transform.parent;
            Vector3 numberFaceInitialLocalPosition = numberFaces[currentPigPosition].transform.localPosition;

            // Parenting the hole face to the pig body makes it drop together with the pig.
            numberFaces[currentPigPosition].transform.parent = pigBodyTransform;
            rope.SetActive(false);

            pigSequence.setCurrentChildIndex(2);

            int previousNumberFaceIndex = currentPigPosition - 1;

            SpriteRenderer targetRenderer = numberFace0;

            // From position 0 there is no earlier entry in numberFaces, so numberFace0 is used as
            // the face before it.
            if (previousNumberFaceIndex >= 0)
                targetRenderer = numberFaces[previousNumberFaceIndex];

            // During the fall, the face behind the hole and all its children move to the
            // Foreground4 sorting layer; every child must have a SpriteRenderer, or GetComponent
            // returns null and the loop throws.
            targetRenderer.sortingLayerName = "Foreground4";

            foreach (Transform t in targetRenderer.transform)
            {
                t.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground4";
            }

            // Only the body falls, so pigTransform stays on the hole face until the reset.
            pigBodyTransform.DOLocalMoveY(pigFallY, pigFallSpeed).SetEase(Ease.InQuad).OnComplete(() =>
            {
                ResetPigPosition(numberFaceOldParent, numberFaceInitialLocalPosition, previousNumberFaceIndex);
            });

            return;
        }

        ShowOrHideZaruri(true);
        putQ();
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        die(1);
    }

    private void ResetPigPosition(Transform numberFaceOldParent, Vector3 numberFaceInitialLocalPosition, int previousNumberFaceIndex)
    {
        camController.Reset();

        // The face is restored before currentPigPosition is overwritten, because this index still
        // points at the hole.
        numberFaces[currentPigPosition].transform.parent = numberFaceOldParent;
        numberFaces[currentPigPosition].transform.localPosition = numberFaceInitialLocalPosition;

        currentPigPosition = oldPigPosition;
        // A fall on the first move restores the -1 from oldPigPosition, so the pig returns to its
        // recorded start position.
        if (currentPigPosition < 0)
        {
            currentPigPosition = -1;
            oldPigPosition = -1;
            pigTransform.position = pigInitialPosition;
        }
        else
        {

            Vector3 moveTargetVector = new Vector3(numberFaces[currentPigPosition].transform.position.x, numberFaces[currentPigPosition].transform.position.y + 1.29f, 0);

            pigTransform.position = moveTargetVector;

        }

        // The body dropped in local y, so zeroing it lines it up with pigTransform again.
        pigBodyTransform.localPosition = Vector3.zero;
        rope.SetActive(true);

        SpriteRenderer targetRenderer = numberFace0;

        if (previousNumberFaceIndex >= 0)
            targetRenderer = numberFaces[previousNumberFaceIndex];

        // Puts the face and its children back on Foreground2, undoing the layer change made before
        // the fall.
        targetRenderer.sortingLayerName = "Foreground2";

        foreach (Transform t in targetRenderer.transform)
        {
            t.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
        }

        ShowOrHideZaruri(true);
        putQ();
    }

    private void ShowOrHideZaruri(bool isShowing)
    {
        // Whether showing or hiding, the pig sprite returns to child 0.
        pigSequence.setCurrentChildIndex(0);

        foreach (ObjectSequence os in zaruri)
        {
            // It is each zaruri object's parent that is switched on or off.
            os.transform.parent.gameObject.SetActive(isShowing);
        }
    }


    private void putQ()
    {
        StartCoroutine(ShakeZaruri());
    }

    private IEnumerator ShakeZaruri()
    {
        // The shake tweens run 0.6 seconds longer than the 2 second roll, and the 15 face changes
        // come 2/15 of a second, about 0.13 seconds, apart.
        float time = 2;

        zaruri[0].transform.DOShakePosition(time + 0.6f, 1, 10, 90, false, true);
        zaruri[0].transform.DOShakeRotation(time + 0.6f, 90, 10, 90, true);
        zaruri[1].transform.DOShakePosition(time + 0.6f, 1, 10, 90, false, true);
        zaruri[1].transform.DOShakeRotation(time + 0.6f, 90, 10, 90, true);

        int forLoops = 15;
        float waitTime = time / forLoops;

        int zar0OldValue = -1;
        int zar1OldValue = -1;

        for (int i = 0; i < forLoops; i++)
        {
            int zar0CurrentValue;

            // Redrawing until the value differs from the previous one makes every step visibly
            // change the face; the same holds for zaruri[1] below.
            do
            {
                zar0CurrentValue = UnityEngine.Random.Range(0, 6);
            }
            while (zar0CurrentValue == zar0OldValue);

            zar0OldValue = zar0CurrentValue;
            zaruri[0].setCurrentChildIndex(zar0CurrentValue);

            int zar1CurrentValue;

            do
            {
                zar1CurrentValue = UnityEngine.Random.Range(0, 6);
            }
            while (zar1CurrentValue == zar1OldValue);

            zar1OldValue = zar1CurrentValue;
            zaruri[1].setCurrentChildIndex(zar1CurrentValue);

            yield return new WaitForSeconds(waitTime);
        }

        // This loop runs within one frame. zaruri[1] is redrawn until it differs from zaruri[0]
        // and at least one of the two moves misses a hole. From face 2, with zaruri[0] at child 1,
        // a zaruri[1] at child 3 is redrawn if faces 4 and 6 are both holes.
        while (zaruri[0].CurrentChildIndex == zaruri[1].CurrentChildIndex ||
        (badNumberFaces.Contains(zaruri[0].CurrentChildIndex + 1 + currentPigPosition) &&
        badNumberFaces.Contains(zaruri[1].CurrentChildIndex + 1 + currentPigPosition)))
        {
            zaruri[1].setCurrentChildIndex(UnityEngine.Random.Range(0, 6));
        }
        // Clicks are accepted only once the final values are set.
        canClick = true;
    }
}
