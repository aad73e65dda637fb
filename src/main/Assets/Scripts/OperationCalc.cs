/*
 * Runs an addition game with two answer buttons. DoStart draws two numbers whose units digits add
 * without a carry and shows them as digit sprites and counted balls. It writes the right sum into
 * one answer and a nearby wrong number into the other. clickedCircle handles picks: a right pick
 * plays a tween chain (button jump, wood tilt, camera zoom, black fade) that ends in Refresh,
 * which resets the scene and invokes DoStart again, while a wrong pick costs a life. targetIndex,
 * canClick and canInvoke are shared across these callbacks, and the game ends through die when
 * lives reach zero or Asked reaches ToAsk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using EduUtils;
using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;

public class OperationCalc : EduUtils.Interface.MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFXsound, badFXsound;
    public GameObject ZoomTarget;
    public Camera main;
    public GameObject BlackScreenImg, smileyEffect;
    public ParticleSystemCleaner goodEffect;
    public ObjectSequence[] Number1;
    public ObjectSequence Number2;
    public ObjectSequence[] ResultNumbers;
    public GameObject[] answers, woods, woods_2;
    public GameObject leftBalls, rightBalls;
    public GameObject plus, Formula;

    Randomizer FirstNumberRandom;
    Randomizer SecondNumberRandom;
    Randomizer goodIndexPositionRnd;
    Randomizer badIndexRnd;

    [HideInInspector] public int firstNumIndex;
    int secondNumIndex;
    [HideInInspector] public int summ;
    /// <summary>
    /// FirstCifra is the units digit of the first number; hasTrecere is that digit plus the second
    /// number and is used to detect a carry.
    /// </summary>
    int FirstCifra, hasTrecere;
    int goodIndex;

    ObjectSequence[] badAnswer;
    int badIndex;
    /// <summary>
    /// Wrong number shown in the previous round; DoStart will not pick it again in the next round.
    /// </summary>
    int displayedBadNumer = 0;

    public GameObject[] answerBtn;
    public GameObject answerPosition;

    Vector3 woodRotatePosition;
    Vector3 cameraInitialPosition;
    Vector3[] answerInitialPosition;
    Vector3 camereBottomPosition;
    Vector3 wood2Pos;

    /// <summary>
    /// Correct picks needed to complete the game; Asked counts them.
    /// </summary>
    public int ToAsk;
    [ReadOnly]
    public int Asked;
    /// <summary>
    /// Index of the last clicked button, read by the tween callbacks and by Refresh after the
    /// click; canClick stays false until Refresh finishes, so no new click changes it in between.
    /// </summary>
    private int targetIndex;
    Vector3 rightBallInitialPosition;
    const float CIRCLE_INIT_SIZE = 1f;

    /// <summary>
    /// canInvoke stops new rounds once the game is completed; canClick blocks picks while a round's
    /// animation runs.
    /// </summary>
    private bool canInvoke = true;
    private bool canClick = true;

    //SFX
    EduUtils.Sound.SoundManager sManager;
    SoundClip goodFXClip, badFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFXsound,"SFX");
        badFXClip = sManager.addSound(badFXsound,"SFX");

        // Cached so the vertical offset DoStart adds to rightBalls can be undone after each right
        // answer.
        rightBallInitialPosition = rightBalls.transform.position;
        foreach (GameObject answer in answerBtn)
        {
            answer.GetOrAddComponent<MouseEventSystem>().MouseEvent += clickedCircle;
        }

        // The first round starts before positions are cached; DoStart only schedules a delayed
        // scale tween on the buttons, so their positions are still the initial ones here.
        DoStart();
        
        cameraInitialPosition = main.transform.position;
        answerInitialPosition = new Vector3[answerBtn.Length];
        for (int i = 0; i < answerBtn.Length; i++)
        {
            answerInitialPosition[i] = answerBtn[i].transform.position;
        }
        // Point 2.5 units below the start camera position, at z -10, that Refresh jumps the camera
        // to before resetting the scene.
        camereBottomPosition = new Vector3(main.transform.position.x, main.transform.position.y - 2.5f, -10);
    }

    void clickedCircle(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.Click)
        {
            if (canClick)
            {                
                targetIndex = System.Array.IndexOf(answerBtn, target);
                if (targetIndex == goodIndex)
                {
                    canClick = false;
                    // Disabling the collider stops the same button from being clicked again until
                    // Refresh re-enables it.
                    answerBtn[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
                    Debug.Log("Good click");
                    sManager.Play(goodFXClip);
                    Asked++;

                    // Button 0 tilts its wood by +20 degrees on z and button 1 by -20, so the two
                    // sides tip in opposite directions.
                    if (targetIndex == 0)
                    {
                        woodRotatePosition = new Vector3(woods[targetIndex].transform.position.x, woods[targetIndex].transform.position.y, woods[targetIndex].transform.position.z + 20);
                    }
                    else
                    {
                        woodRotatePosition = new Vector3(woods[targetIndex].transform.position.x, woods[targetIndex].transform.position.y, woods[targetIndex].transform.position.z - 20);
                    }
                    
                    wood2Pos = new Vector3(woods_2[targetIndex].transform.position.x,woods_2[targetIndex].transform.position.y,0);
                    for (int i = 0; i < answerBtn.Length; i++)
                    {
                        if (i != targetIndex)
                        {
                            answerBtn[i].transform.DOScale(0, 2).SetEase(Ease.InBack);
                        }
                    }
                    // Chain: the chosen button jumps to answerPosition, an effect spawns at
                    // smileyEffect, and the button shrinks. Then the result digits, zoom and
                    // camera move start, the balls and plus fade, and a 1.5 s black fade leads
                    // through invokeNewInstance to Refresh.
                    answerBtn[targetIndex].transform.DOJump(answerPosition.transform.position, 2.5f, 0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        Instantiate(goodEffect, smileyEffect.transform.position, Quaternion.identity);
                        answerBtn[targetIndex].transform.DOScale(0, 1).SetEase(Ease.Linear).OnComplete(() =>
                        {                            
                            // Index i picks both a ResultNumbers slot and the matching digit
                            // sequence under the right answer, in child order.
                            for (int i = 0; i < answers.Length; i++)
                            {
                                var goodAnswerDigits = answers[goodIndex].GetComponentsInChildren<ObjectSequence>();
                                ResultNumbers[i].gameObject.transform.DOScale(1, 0.5f).SetEase(Ease.OutQuint);
                                ResultNumbers[i].setCurrentChildIndex(goodAnswerDigits[i].CurrentChildIndex);
                                ZoomTarget.transform.DOScale(1.5f, 0.5f).SetEase(Ease.Linear);
                                Vector3 cameraPosition;
                                // The camera goes 2 units to the right of wood 0, or 2 units to
                                // the left of wood 1.
                                if (targetIndex == 0)
                                {
                                    cameraPosition = new Vector3(woods[targetIndex].transform.position.x + 2, woods[targetIndex].transform.position.y, -10);
                                }
                                else
                                {
                                    cameraPosition = new Vector3(woods[targetIndex].transform.position.x - 2, woods[targetIndex].transform.position.y, -10);
                                }
                                main.transform.DOMove(cameraPosition, 0.5f).SetEase(Ease.Linear);
                            }
                            
                            foreach (SpriteRenderer sp in leftBalls.GetComponentsInChildren<SpriteRenderer>())
                            {
                                sp.DOFade(0, 0.5f).SetEase(Ease.Linear);
                            }
                            foreach (SpriteRenderer sp in rightBalls.GetComponentsInChildren<SpriteRenderer>())
                            {
                                sp.DOFade(0, 0.5f).SetEase(Ease.Linear);
                            }
                            plus.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetEase(Ease.Linear);
                            // Undoes the offset that DoStart applies for first numbers from 10 to
                            // 20.
                            rightBalls.transform.position = rightBallInitialPosition;
                            BlackScreenImg.GetComponent<SpriteRenderer>().DOFade(1, 1.5f).SetEase(Ease.Linear).SetDelay(.5f).OnComplete(() =>
                            {    
                                StartCoroutine(invokeNewInstance());
                            });
                        });
                    });
                    // Runs in parallel with the jump chain: after 0.5 s the wood tilts over 0.2 s,
                    // then woods_2 is shown in its place.
                    woods[targetIndex].transform.DORotate(woodRotatePosition, 0.2f).SetEase(Ease.Linear).SetDelay(.5f).OnComplete(() =>
                    {
                        woods[targetIndex].SetActive(false);
                        woods_2[targetIndex].SetActive(true);
                        woods_2[targetIndex].transform.DORotate(wood2Pos, 0.2f).SetEase(Ease.Linear);
                    });
                }
                else
                {
                    Debug.Log("Bad Click");
                    // The wrong button stays disabled for the rest of the round, but the other
                    // button can still be picked.
                    answerBtn[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
                    sManager.Play(badFXClip);
                    // decreaseLifes returns the lives left; at 0 the game fails, and the return
                    // skips the completion check below.
                    if (lifeHUD.decreaseLifes() == 0)
                    {
                        canClick = false;
                        Debug.Log("END GAME BAD");
                        die(DieMessage.GAME_FAILED);
                        return;
                    }
                }

                // This also runs after a right pick while its animation chain is still playing;
                // canInvoke then keeps the DoStart that Refresh schedules from starting a new
                // round.
                if (Asked >= ToAsk)
                {
                    Debug.Log("END GAME GOOD");
                    canClick = false;
                    canInvoke = false;
                    die(DieMessage.GAME_COMPLETED);
                }
            }
        }
    }

    IEnumerator invokeNewInstance()
    {
        // Short pause after the black fade before the scene resets.
        yield return new WaitForSeconds(.3f);
        Refresh();
    }

    public void Refresh()
    {
        Quaternion SecondWoodTarget;
        // A zero-length move puts the camera at the bottom position at once; all reset work runs
        // in its OnComplete.
        main.transform.DOMove(camereBottomPosition, 0).SetEase(Ease.Linear).OnComplete(() =>
        {
            Quaternion FirstWoodTarget = Quaternion.Euler(0, 0, 0);
            // woods goes back to zero rotation and is shown again; woods_2 gets -30 degrees on z
            // for button 0 or +30 for button 1 and is hidden.
            if (targetIndex == 0)
            {
                SecondWoodTarget = Quaternion.Euler(0, 0, -30);
            }  
            else
            {
                SecondWoodTarget = Quaternion.Euler(0, 0, 30);
            }
            woods[targetIndex].transform.rotation = FirstWoodTarget;
            woods_2[targetIndex].transform.rotation = SecondWoodTarget;
            woods[targetIndex].SetActive(true);
            woods_2[targetIndex].SetActive(false);
            Formula.transform.DOScale(0, 0.2f).SetEase(Ease.OutQuint);
            for (int i = 0; i < ResultNumbers.Length; i++)
            {
                ResultNumbers[i].gameObject.transform.DOScale(0, 0.2f).SetEase(Ease.OutQuint);
            }
            BlackScreenImg.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
            main.transform.DOMove(cameraInitialPosition, 0.5f).SetEase(Ease.Linear);
            // Buttons are put back and re-enabled only after the zoom returns to 1; DoStart
            // follows 1 s later through Invoke by name, so the method must keep that name.
            ZoomTarget.transform.DOScale(1, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                for (int i = 0; i < answerBtn.Length; i++)
                {
                    answerBtn[i].transform.position = answerInitialPosition[i];
                    answerBtn[i].GetComponent<CircleCollider2D>().enabled = true;
                }
                canClick = true;
                Invoke("DoStart", 1f);
            });
        });
    }

    void DoStart()
    {
        // Once the game is completed, rounds scheduled by Refresh do nothing.
        if (canInvoke)
        {
            FirstNumberRandom = new Randomizer(10, 31);
            SecondNumberRandom = new Randomizer(1, 5);
            goodIndexPositionRnd = new Randomizer(0, 1);
            for (int i = 0; i < answerBtn.Length; i++)
            {
                answerBtn[i].transform.DOScale(CIRCLE_INIT_SIZE, 0.5f).SetEase(Ease.OutBounce).SetDelay(1);
            }
            // goodIndex decides which of the two buttons gets the right sum; the other gets the
            // wrong number.
            goodIndex = goodIndexPositionRnd.getRandom();
            // Each pass also redraws the digits and the right answer, so the accepted pair is what
            // stays on screen.
            do
            {
                firstNumIndex = FirstNumberRandom.getRandom();
                secondNumIndex = SecondNumberRandom.getRandom();
                summ = firstNumIndex + secondNumIndex;
                GetFirstNumber();
                GetSummNumber();
                hasTrecere = FirstCifra + secondNumIndex;
            }
            while (hasTrecere >= 10 || summ > 31);
            // The wrong answer is drawn near the sum. For a sum of 12 the loop rejects 12 itself,
            // the previous round's wrong number, and anything at or below 10, which keeps the
            // wrong answer at least two digits wide.
            badIndexRnd = new Randomizer(summ - 2, summ + 2, false);
            do
            {
                badIndex = badIndexRnd.getRandom();
                GetBadNumber();
            }
            while (badIndex == summ || badIndex == displayedBadNumer || badIndex <= 10);
            displayedBadNumer = badIndex;
            Debug.Log(firstNumIndex.ToString() + "+" + secondNumIndex.ToString() + "=" + summ.ToString());
            Formula.transform.DOScale(1, 1f).SetEase(Ease.OutQuint);
            // Raises rightBalls by 0.12 for first numbers 11 to 20 and by 0.239 for exactly 10;
            // above 20 it stays where it is.
            if (firstNumIndex > 10 && firstNumIndex <= 20)
            {
                Vector3 newPosition = new Vector3(rightBalls.transform.position.x, rightBalls.transform.position.y + .12f, rightBalls.transform.position.z);
                rightBalls.transform.position = newPosition;
            }
            else if (firstNumIndex == 10)
            {
                Vector3 newPosition = new Vector3(rightBalls.transform.position.x, rightBalls.transform.position.y + .239f, rightBalls.transform.position.z);
                rightBalls.transform.position = newPosition;
            }

            var firstNum = leftBalls.GetComponentsInChildren<SpriteRenderer>();
            // Fades in the first firstNumIndex ball sprites in child order, so leftBalls needs at
            // least that many SpriteRenderers; the rest keep their current alpha.
            for (int i = 0; i < firstNumIndex; i++)
            {
                firstNum[i].DOFade(1, 0.5f).SetEase(Ease.Linear).SetDelay(.5f);
            }
            var secondNum = rightBalls.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < secondNumIndex; i++)
            {
                secondNum[i].DOFade(1, 0.5f).SetEase(Ease.Linear).SetDelay(.5f);
            }
            plus.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.Linear).SetDelay(.5f);
        }
    }

    public int GetFirstNumber()
    {
        string digits = firstNumIndex.ToString();
        char[] cifraArray = digits.ToCharArray();

        for (int i = 0; i < digits.Length; i++)
        {
            // Writes the digits in order into Number1; FirstCifra ends as the units digit, e.g. 23
            // shows 2 then 3 and leaves FirstCifra at 3.
            FirstCifra = int.Parse(cifraArray[i].ToString());
            Number1[i].setCurrentChildIndex(FirstCifra);
        }
        Number2.setCurrentChildIndex(secondNumIndex);
        return firstNumIndex;
    }

    public int GetSummNumber()
    {
        string digits = summ.ToString();
        char[] cifraArray = digits.ToCharArray();

        for (int i = 0; i < digits.Length; i++)
        {
            int cifra = int.Parse(cifraArray[i].ToString());
            // Digit i goes to the i-th ObjectSequence under the right answer, tens then units for
            // a two-digit sum.
            answers[goodIndex].GetComponentsInChildren<ObjectSequence>()[i].setCurrentChildIndex(cifra);
        }
        return summ;
    }
    public int GetBadNumber()
    {
        string digits = badIndex.ToString();
        char[] cifraArray = digits.ToCharArray();

        for (int i = 0; i < digits.Length; i++)
        {
            int cifra = int.Parse(cifraArray[i].ToString());

            // The wrong number goes to whichever of the two answers is not goodIndex, digit by
            // digit in child order.
            if (goodIndex == 0)
            {
                badAnswer = answers[1].GetComponentsInChildren<ObjectSequence>();
                badAnswer[i].setCurrentChildIndex(cifra);
            }
            else
            {
                badAnswer = answers[0].GetComponentsInChildren<ObjectSequence>();
                badAnswer[i].setCurrentChildIndex(cifra);
            }
        }
        return badIndex;
    }
}
