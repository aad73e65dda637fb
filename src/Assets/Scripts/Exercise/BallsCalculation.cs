/*
 * Runs an arithmetic round game in which a claw picks the ball that shows the result of an
 * addition or subtraction. Start caches the scene's initial transforms and hooks clicks, then
 * DoStart builds a round: DoPlus or DoMinus sets the operands and the visible balls,
 * GetNumbersIndex writes the answer on one random ball slot, GetBadNumbersIndex fills the other
 * slots with distinct wrong values, and BallsFade reveals the balls and enables clicking. A
 * correct click plays the claw animation, then AllResset restores everything DoPlus, DoMinus and
 * the number writers moved or changed before DoStart runs again. A wrong click costs a life, and
 * the game ends as a win after the eighth correct answer or as a loss when lives reach zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine.SceneManagement;
using EduUtils.Events;
using EduUtils.Sound;

public class BallsCalculation : MainGameScript
{
    public LifeHUD lifeHUD;
    /// <summary>
    /// Wrong values already placed this round, so no two wrong slots show the same number; cleared
    /// in AllResset.
    /// </summary>
    private List<int> badIndexes = new List<int>();
    /// <summary>
    /// Operator chosen in the previous round; -1 lets the first round accept any operator.
    /// </summary>
    private int lastOperatorIndex = -1;

    public AudioClip goodFX;
    public AudioClip badFX;

    public GameObject BallsParent;

    public GameObject[] pinkBalls;
    public GameObject[] greenBalls;
    public GameObject[] ballsNumbers;
    public GameObject[] clawHads;

    public ObjectSequence[] leftCadruNumbers;
    public ObjectSequence rightCadruNumber;
    public ObjectSequence operators;

    public GameObject cadruAnswer;
    public GameObject rightBalls;
    public GameObject Claw;
    public GameObject plus;
    public GameObject Bule;
    public Sprite greenSpriteBall;
    public Sprite pinkSpriteBall;





    Randomizer pinkBallsRandom;
    Randomizer operatorsRandom;
    Randomizer cuttBallRandom;
    Randomizer greenBallsRandom;
    Randomizer goodBallPosition;


    public GameObject[] balls;
    /// <summary>
    /// The numeric result of the round, as opposed to goodIndex, which is the slot that shows it.
    /// </summary>
    private int goodAnswerIndex;
    private int pinkBallsIndex;
    private bool isMinus;
    private int MinusIndex;
    private int PlusIndex;
    /// <summary>
    /// Index into balls and ballsNumbers of the slot that holds the correct answer.
    /// </summary>
    private int goodIndex;
    private int badIndex;

    private Vector3 ParentInitialPosition;
    private Vector3 ClawInitialPosition;
    private Vector3 ClawGamePosition;
    private Vector3 ballTargetPosition;
    private Vector3[] HandsInitRotation;
    private Vector3[] ballsInitPosition;
    private Vector3 rightBallsInitialPosition;
    private Vector3 pinkParentPosition;

    private bool canClick = false;
    private int greenBallsIndex;

    /// <summary>
    /// Rounds started so far; DoStart increments it, and a correct answer ends the game once it
    /// reaches ToAsk.
    /// </summary>
    [ReadOnly]
    public int Asked;
    private readonly int ToAsk = 8;

    public SoundManager sManager;
    public SoundClip goodFXClip;
    public SoundClip badFXClip;

    void Start()
    {
        //Sound init
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // cuttBallRandom gives the subtrahend in minus rounds, and goodBallPosition gives the slot
        // of the correct ball.
        cuttBallRandom = new Randomizer(1, 5, true);
        operatorsRandom = new Randomizer(0, 1, true);
        pinkBallsRandom = new Randomizer(10, pinkBalls.Length, true);
        greenBallsRandom = new Randomizer(1, greenBalls.Length, true);
        goodBallPosition = new Randomizer(0, 6, true);

        // These cached values are what AllResset restores, because DoPlus, DoMinus and the claw
        // tweens move the objects by relative offsets each round.
        ParentInitialPosition = BallsParent.transform.position;
        ClawInitialPosition = Claw.transform.position;
        // The claw's playing position is 6.5 units straight below its start; DoStart lowers it
        // there.
        ClawGamePosition = new Vector3(Claw.transform.position.x, Claw.transform.position.y - 6.5f);
        rightBallsInitialPosition = rightBalls.transform.position;
        pinkParentPosition = BallsParent.transform.position;
        ballTargetPosition = Bule.transform.position;
        HandsInitRotation = new Vector3[clawHads.Length];
        for (int i = 0; i < clawHads.Length; i++)
        {
            HandsInitRotation[i] = clawHads[i].transform.eulerAngles;
        }
        ballsInitPosition = new Vector3[ballsNumbers.Length];
        for (int i = 0; i < ballsNumbers.Length; i++)
        {
            // Only the first digit holder of each number is cached, since that is the one
            // GetNumbersIndex and GetBadNumbersIndex shift right for one-digit values.
            ballsInitPosition[i] = ballsNumbers[i].transform.GetChild(0).position;
        }

        foreach (GameObject ball in balls)
        {
            ball.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedBall;
        }
        DoStart();
    }
    /// <summary>
    /// Handles clicks only while canClick is set, which BallsFade turns on after the reveal and a
    /// correct click or a lost game turns off.
    /// </summary>
    private void ClickedBall(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.OnClick && canClick)
        {
            int targetIndex = System.Array.IndexOf(balls, target);
            // The claw first moves sideways to the ball's x at its current height, then descends
            // to 5.5 units above the ball.
            Vector3 ClawTargetPosition = new Vector3(balls[targetIndex].transform.position.x, Claw.transform.position.y);
            Vector3 ClawBallPosition = new Vector3(balls[targetIndex].transform.position.x, balls[targetIndex].transform.position.y + 5.5f);
            // The two hands rotate in opposite directions, about 25 degrees each, to close around
            // the ball.
            Vector3 ClawLeftHandRotation = new Vector3(0, 0, clawHads[0].transform.eulerAngles.z + 25.32f);
            Vector3 ClawRightHandRotation = new Vector3(0, 0, clawHads[1].transform.eulerAngles.z - 24.32f);

            if (targetIndex == goodIndex)
            {
                Debug.Log("Good Click");
                // Disabling the collider stops the same ball from being clicked again while the
                // animation runs.
                balls[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
                sManager.Play(goodFXClip);
                cadruAnswer.transform.DOScale(0, 0.5f).SetEase(Ease.Linear);
                canClick = false;
                for (int i = 0; i < balls.Length; i++)
                {
                    if (i != targetIndex)
                    {
                        balls[i].GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetEase(Ease.Linear);
                        foreach (ObjectSequence objSequence in ballsNumbers[i].GetComponentsInChildren<ObjectSequence>())
                        {
                            objSequence.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetEase(Ease.Linear);
                        }
                    }
                }
                // The tween chain is: move above the ball, lower, close the hands and attach Bule
                // to the claw so it rises with it, wait one second, then return to the start
                // position.
                Claw.transform.DOMove(ClawTargetPosition, 1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Claw.transform.DOMove(ClawBallPosition, 1).SetEase(Ease.Linear).OnComplete(() => 
                    {
                        clawHads[0].transform.DORotate(ClawLeftHandRotation, 0.5f).SetEase(Ease.Linear);
                        clawHads[1].transform.DORotate(ClawRightHandRotation, 0.5f).SetEase(Ease.Linear);
                        Bule.transform.parent = Claw.transform;
                        Claw.transform.DOMove(ClawInitialPosition, 1).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
                        {
                         cadruAnswer.transform.DOScale(1, 0).SetEase(Ease.Linear);
                         // Asked already counts this round, so with ToAsk at 8 the win comes on
                         // the eighth correct answer.
                         if (Asked >= ToAsk)
                         {
                             Debug.Log("END GAME GOOD");

                             die(LevelResult.WIN);
                             return;
                         }

                         foreach (ObjectSequence objSequence in ballsNumbers[targetIndex].GetComponentsInChildren<ObjectSequence>())
                         {
                             objSequence.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 0).SetEase(Ease.Linear);
                         }
                            // The chosen ball is hidden at once, and after a 0.2 second delay the
                            // scene is reset and the next round starts.
                            balls[targetIndex].GetComponent<SpriteRenderer>().DOFade(0, 0).SetEase(Ease.Linear).SetDelay(0.2f).OnComplete(()=>
                         {
                             AllResset();
                             DoStart();
                         });
                     });
                    });
                });
            }

            else
            {
                Debug.Log("Bad Click");
                // The wrong ball's collider is disabled so the same mistake cannot cost a second
                // life.
                balls[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
                sManager.Play(badFXClip);

                if (lifeHUD.decreaseLifes() == 0)

                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    
                    die(LevelResult.LOSE);
                }
            }
        }
    }

    private void DoStart()
    {
        int newOperatorIndex;

        // Redraws until the operator differs from last round's, so consecutive rounds never share
        // an operator.
        do
        {
            newOperatorIndex = operatorsRandom.getRandom();
        } while (newOperatorIndex == lastOperatorIndex);
        
        lastOperatorIndex = newOperatorIndex;

        if (newOperatorIndex == 0)
        {
            isMinus = false;
        }

        else
        {
            isMinus = true;
        }

        // The operand step must run first, since it sets MinusIndex or PlusIndex, which becomes
        // goodAnswerIndex before the number writers read it.
        if (isMinus)
        {
            DoMinus();
            goodAnswerIndex = MinusIndex;
            goodIndex = goodBallPosition.getRandom();
            GetNumbersIndex();
            GetBadNumbersIndex();
        }

        else
        {
            DoPlus();
            goodAnswerIndex = PlusIndex;
            goodIndex = goodBallPosition.getRandom();
            GetNumbersIndex();
            GetBadNumbersIndex();
        }
        // After a one second delay the claw descends to its playing position, and only then are
        // the balls revealed.
        Claw.transform.DOMove(ClawGamePosition, 1).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
        {
            StartCoroutine(BallsFade());
        });
        Asked++;
        Debug.Log(goodAnswerIndex);
    }
    /// <summary>
    /// Fades the balls in one after another, 0.15 seconds apart, so with six balls the reveal takes
    /// about 0.9 seconds, and clicks are enabled only after the last one.
    /// </summary>
    private IEnumerator BallsFade()
    {
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].GetComponent<SpriteRenderer>().DOFade(1, 0.2f).SetEase(Ease.Linear);
            foreach (ObjectSequence objSequence in ballsNumbers[i].GetComponentsInChildren<ObjectSequence>())
            {
                objSequence.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.2f).SetEase(Ease.Linear);
            }
            yield return new WaitForSeconds(0.15f);
            
        }
        canClick = true;
    }

    private void DoPlus()
    {
        plus.SetActive(true);
        // Redraws both operands until their sum is at most 31; for example, 20 pink and 5 green
        // gives 25 and is accepted.
        do
        {
            pinkBallsIndex = pinkBallsRandom.getRandom();
            greenBallsIndex = greenBallsRandom.getRandom();
        } while (pinkBallsIndex + greenBallsIndex > 31);
        operators.setCurrentChildIndex(0);
        rightCadruNumber.setCurrentChildIndex(greenBallsIndex);
        string leftString = pinkBallsIndex.ToString();
        char[] leftStringArray = leftString.ToCharArray();
        // Each decimal digit of the pink count selects a child in its own digit holder, so 14 sets
        // the first holder to 1 and the second to 4.
        for (int i = 0; i < leftString.Length; i++)
        {
            int leftIndex = int.Parse(leftStringArray[i].ToString());
            leftCadruNumbers[i].setCurrentChildIndex(leftIndex);
        }
        for (int i = 0; i < pinkBallsIndex; i++)
        {
            pinkBalls[i].SetActive(true);
        }
        for (int i = 0; i < greenBallsIndex; i++)
        {
            greenBalls[i].SetActive(true);
        }


        PlusIndex = pinkBallsIndex + greenBallsIndex;

        // Fewer green balls push the green group lower, by 0.15 units per ball below four, so one
        // ball gives 0.6; these offsets are relative and are undone by AllResset.
        if (greenBallsIndex == 4)
        {
            Vector3 RightBallPosition = new Vector3(rightBalls.transform.position.x, rightBalls.transform.position.y - 0.15f);
            rightBalls.transform.position = RightBallPosition;
        }
        else if (greenBallsIndex == 3)
        {
            Vector3 RightBallPosition = new Vector3(rightBalls.transform.position.x, rightBalls.transform.position.y - 0.3f);
            rightBalls.transform.position = RightBallPosition;
        }
        else if (greenBallsIndex == 2)
        {
            Vector3 RightBallPosition = new Vector3(rightBalls.transform.position.x, rightBalls.transform.position.y - 0.45f);
            rightBalls.transform.position = RightBallPosition;
        }
        else if (greenBallsIndex == 1)
        {
            Vector3 RightBallPosition = new Vector3(rightBalls.transform.position.x, rightBalls.transform.position.y - 0.6f);
            rightBalls.transform.position = RightBallPosition;
        }
        // Pink counts up to 10 shift the group 0.8 units right, counts from 11 to 20 shift it 0.4,
        // and larger counts leave it in place.
        if (pinkBallsIndex <= 10)
        {
            Vector3 PlayerBallsPosition = new Vector3(BallsParent.transform.position.x + 0.8f, BallsParent.transform.position.y);
            BallsParent.transform.position = PlayerBallsPosition;
        }
        else if (pinkBallsIndex <= 20)
        {
            Vector3 PlayerBallsPosition = new Vector3(BallsParent.transform.position.x + 0.4f, BallsParent.transform.position.y);
            BallsParent.transform.position = PlayerBallsPosition;
        }
    }

    private void DoMinus()
    {
        plus.SetActive(false);
        // The green balls are hidden, so in minus rounds the pink balls, recoloured green below,
        // stand for the whole quantity.
        for (int i = 0; i < greenBalls.Length; i++)
        {
            greenBalls[i].SetActive(false);
        }
        Vector3 PlayerBallsPosition = new Vector3(BallsParent.transform.position.x + 0.5f, BallsParent.transform.position.y);
        BallsParent.transform.position = PlayerBallsPosition;
        pinkBallsRandom = new Randomizer(10, pinkBalls.Length, true);
        pinkBallsIndex = pinkBallsRandom.getRandom();
        operators.setCurrentChildIndex(1);
        string leftString = pinkBallsIndex.ToString();
        char[] leftStringArray = leftString.ToCharArray();
        for (int i = 0; i < leftString.Length; i++)
        {
            int leftIndex = int.Parse(leftStringArray[i].ToString());
            leftCadruNumbers[i].setCurrentChildIndex(leftIndex);
        }
        for (int i = 0; i < pinkBallsIndex; i++)
        {
            pinkBalls[i].GetComponent<SpriteRenderer>().sprite = greenSpriteBall;
            pinkBalls[i].SetActive(true);
        }
        // The subtracted amount is marked on the last balls: with 14 balls and 3 removed, balls 11
        // to 13 show their first child and MinusIndex is 11.
        int rightIndex = cuttBallRandom.getRandom();
        rightCadruNumber.setCurrentChildIndex(rightIndex);
        Debug.Log(rightIndex);
        MinusIndex = pinkBallsIndex - rightIndex;
        for (int i = pinkBallsIndex - rightIndex; i < pinkBallsIndex; i++)
        {
            pinkBalls[i].transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Writes goodAnswerIndex onto the good slot digit by digit and returns that value.
    /// </summary>
    public int GetNumbersIndex()
    {
        string goodString = goodAnswerIndex.ToString();
        char[] goodStringArray = goodString.ToCharArray();
        for (int i = 0; i < goodString.Length; i++)
        {
            int digit = int.Parse(goodStringArray[i].ToString());
            ObjectSequence[] objectSequences = ballsNumbers[goodIndex].GetComponentsInChildren<ObjectSequence>();
            Vector3 originalPosition = objectSequences[0].transform.position;
            // One-digit answers in minus rounds use only the first holder, moved 0.18 units right
            // and with the second holder hidden; every other answer uses both holders in digit
            // order.
            if (MinusIndex < 10 && isMinus)
            {
                Vector3 oneDigitPosition = new Vector3(objectSequences[0].transform.position.x + 0.18f, objectSequences[0].transform.position.y);
                objectSequences[0].setCurrentChildIndex(digit);
                objectSequences[0].transform.position = oneDigitPosition;
                objectSequences[1].gameObject.SetActive(false);
            }
            else
            {
                objectSequences[0].transform.position = originalPosition;
                objectSequences[1].gameObject.SetActive(true);
                objectSequences[i].setCurrentChildIndex(digit);
            }
        }
        return goodAnswerIndex;
    }
    /// <summary>
    /// Gives every slot except the good one a wrong value that differs from the answer and from the
    /// other wrong values, and returns goodAnswerIndex.
    /// </summary>
    public int GetBadNumbersIndex()
    {
        for (int i = 0; i < ballsNumbers.Length; i++)
        {

            int randomBadIndex;
            if (i != goodIndex)
            {
                do
                {
                    // The integer Random.Range excludes its upper bound, so candidates run from
                    // the answer minus 3 to the answer plus 4; without the answer that is seven
                    // values, and the loop needs at least as many as there are wrong slots.
                    randomBadIndex = Random.Range(goodAnswerIndex - 3, goodAnswerIndex + 5);
                } while (badIndexes.Contains(randomBadIndex) || randomBadIndex == goodAnswerIndex);
                badIndexes.Add(randomBadIndex);
                string badString = randomBadIndex.ToString();
                char[] badStringArray = badString.ToCharArray();
                ObjectSequence[] objectSequences = ballsNumbers[i].GetComponentsInChildren<ObjectSequence>();
                Vector3 originalPosition = objectSequences[0].transform.position;

                for (int j= 0; j < badString.Length; j++)
                {
                    int digit = int.Parse(badStringArray[j].ToString());

                    // Single-digit wrong values use the same layout as one-digit answers: first
                    // holder shifted 0.18 units right and second holder hidden.
                    if (randomBadIndex < 10)
                    {
                        Vector3 oneDigitPosition = new Vector3(objectSequences[0].transform.position.x + 0.18f, objectSequences[0].transform.position.y);
                        objectSequences[1].gameObject.SetActive(false);
                        objectSequences[0].transform.position = oneDigitPosition;
                        objectSequences[0].setCurrentChildIndex(digit);
                    }
                    else
                    {
                        objectSequences[1].gameObject.SetActive(true);
                        objectSequences[0].transform.position = originalPosition;
                        objectSequences[j].setCurrentChildIndex(digit);
                    }
                }
            }
        }
        return goodAnswerIndex;
    }

    void AllResset()
    {
        // Restores every position, sprite, visibility and collider state that the previous round
        // changed, so the next DoPlus or DoMinus starts from the layout cached in Start.
        BallsParent.transform.position = ParentInitialPosition;
        badIndexes.Clear();
        rightBalls.transform.position = rightBallsInitialPosition;
        Bule.transform.position = ballTargetPosition;
        BallsParent.transform.position = pinkParentPosition;
        // Bule is detached from the claw after being moved back, so the claw's later tweens no
        // longer carry it.
        Bule.transform.parent = null;
        for (int i = 0; i < clawHads.Length; i++)
        {
            clawHads[i].transform.eulerAngles = HandsInitRotation[i];
        }
        for (int i = 0; i < pinkBalls.Length; i++)
        {
            pinkBalls[i].SetActive(false);
            pinkBalls[i].GetComponent<SpriteRenderer>().sprite = pinkSpriteBall;
            pinkBalls[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        for (int i = 0; i < greenBalls.Length; i++)
        {
            greenBalls[i].SetActive(false);
        }
        for (int i = 0; i < ballsNumbers.Length; i++)
        {
            // The first digit holder goes back to its cached spot, undoing the 0.18 shift used for
            // one-digit values.
            ballsNumbers[i].transform.GetChild(0).position = ballsInitPosition[i];
            var objectSequences = ballsNumbers[i].GetComponentsInChildren<ObjectSequence>();
            // Both digit holders are shown again and set to their first child, because the number
            // writers may have hidden the second holder.
            for (int j = 0; j <= 1; j++)
            {
                ballsNumbers[i].transform.GetChild(j).gameObject.SetActive(true);
            }
            for (int j = 0; j < objectSequences.Length; j++)
            {
                objectSequences[j].setCurrentChildIndex(0);
            }
        }
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].GetComponent<CircleCollider2D>().enabled = true;
        }
    }
}
