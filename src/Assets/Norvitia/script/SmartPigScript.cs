/*
 * Runs an addition game on a rotating moon of numbered buttons: two addends are picked at start,
 * the running sum and the addend to add are shown, and the player must click the moon number equal
 * to their total. Start sets up the sounds, mouse listeners and first values. DoStart then
 * prepares each step by calling GetLeftNumbersIndex, which displays the sum and advances summIndex
 * to the next target. A correct click in ClickedNumber animates the pig and moon and, unless the
 * game ends, calls DoStart again; a wrong click costs a life. SayNumbers speaks the addends in
 * parallel with play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;


public class SmartPigScript : MainGameScript {

    //interface options
    public LifeHUD lifeHUD;
    public AudioClip goodFXsound;
    public AudioClip badFXsound;
    public AudioClip[] speechFX;
    public GameObject reListenBtn;
    public GameObject Moon;
    public GameObject Pig;
    public ObjectSequence pigJumpSequence;
    public GameObject goodEffect;
    public GameObject effectPosition;
    public GameObject[] MoonNumbers;
    public GameObject plus;
    public ObjectSequence pigHead;
    public NumbersDisplay NumberElements;
    public ObjectSequence[] OperationLeftNumber;
    public ObjectSequence OperationRightNumber;
    
    private Randomizer RightAssemblyNumberRnd;
    private Randomizer LeftAssemblyNumberRnd;
    private int RightAssemblyIndex;
    private int LeftAssemblyIndex;
    private int summIndex;
    /// <summary>
    /// Degrees of moon rotation per unit of value; MoonMaxRotation is the step's addend times this,
    /// e.g. 5 * 11.25 = 56.25 degrees.
    /// </summary>
    private float MoonPortionIndex = 11.25f;
    private float MoonMaxRotation;
    /// <summary>
    /// Starting spot of the first sum digit, restored when the sum has two digits; z is dropped to
    /// 0.
    /// </summary>
    private Vector3 fNumPosition;
    /// <summary>
    /// Cleared when a winning sum is reached, so the jump callback stops calling DoStart.
    /// </summary>
    private bool CanInvoke = true;
    /// <summary>
    /// Toggles between 1 and 0 on each DoStart; 1 means this step adds RightAssemblyIndex, 0 means
    /// LeftAssemblyIndex. It also picks the pig's foot frame after a jump.
    /// </summary>
    private int pigFootIndex;
    private int lastPigFootIndex;
    

    //sound options
    private SoundManager sManager; //sound manager reference
    private SoundClip goodFXClip ;
    private SoundClip badFXClip;
    private SoundClip[] speechFXClip;

    //null if speech is not repeatable
    private AudibleSound reListenSound = null;
    private bool canClick = true;
    private bool isSpeechPlaying;

    // Use this for initialization
    void Start () {
        //initialize sound manager
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        //add sounds
        goodFXClip = sManager.addSound(goodFXsound, "SFX");//"SFX" represents the name of the sound channel
        badFXClip = sManager.addSound(badFXsound, "SFX");
        speechFXClip = new SoundClip[speechFX.Length];
        // speechFX is indexed both by the fixed prompts 0 and 1 and by the addend values in
        // SayNumbers, so it needs an entry at each possible addend value.
        for (var i = 0; i<speechFX.Length; i++){
            speechFXClip[i] = sManager.addSound(speechFX[i],"VOICE");//"VOICE" represents the name of the sound channel
            }
        
        //attach mouse events listeners
        reListenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent +=
                delegate (GameObject target, MouseEventType type) {
                        ReListenButtonClicked(target, type);
                };
        
        fNumPosition = new Vector3(OperationLeftNumber[0].transform.position.x, OperationLeftNumber[0].transform.position.y);
        
        // Each listener routes to ClickedNumber, which finds the clicked index with Array.IndexOf,
        // so the array order is the numeric value of each button.
        foreach (GameObject Num in MoonNumbers) {
            Num.GetOrAddComponent<MouseEventSystem>().MouseEvent +=
                delegate(GameObject target, MouseEventType type) {
                    ClickedNumber(target, type);
                };
        }
        RightAssemblyNumberRnd = new Randomizer(3, 5, true);
        LeftAssemblyNumberRnd = new Randomizer(2, 4, true);
        RightAssemblyIndex = RightAssemblyNumberRnd.getRandom(false);
        // Redraws the left addend until it is smaller than the right one.
        do {
            LeftAssemblyIndex = LeftAssemblyNumberRnd.getRandom(false);
        } while (LeftAssemblyIndex >= RightAssemblyIndex);
        OperationRightNumber.setCurrentChildIndex(RightAssemblyIndex);
        OperationRightNumber.CurrentChild.transform.DOScale(1,1).SetEase(Ease.OutBounce).SetDelay(1);
        plus.transform.DOScale(1,1).SetEase(Ease.OutBounce).SetDelay(1);
        // The running sum starts at the left addend; the first DoStart shows it and adds the right
        // addend.
        summIndex = LeftAssemblyIndex;
        Debug.Log("Piciorul sting: " + LeftAssemblyIndex);
        Debug.Log("Piciorul drept: " + RightAssemblyIndex);
        // Turns the moon instantly (duration 0) by one portion per unit above 2: none for 2, 11.25
        // degrees for 3, and 22.5 degrees for any other value.
        if (LeftAssemblyIndex == 2) {
            MoonNumbers[LeftAssemblyIndex].transform.DOScale(1.3f, 0.5f).SetEase(Ease.OutBack).SetDelay(1);
        }
        else if (LeftAssemblyIndex == 3)
        {
            Vector3 angles = new Vector3(0,0,Moon.transform.eulerAngles.z + 1 * MoonPortionIndex);
            MoonNumbers[LeftAssemblyIndex].transform.DOScale(1.3f, 0.5f).SetEase(Ease.OutBack).SetDelay(1);
            Moon.transform.DORotate(angles, 0, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        }
        else
        {
            Vector3 angles = new Vector3(0,0,Moon.transform.eulerAngles.z + 2 * MoonPortionIndex);
            MoonNumbers[LeftAssemblyIndex].transform.DOScale(1.3f, 0.5f).SetEase(Ease.OutBack).SetDelay(1);
            Moon.transform.DORotate(angles, 0, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        }
        DoStart();
        StartCoroutine(SayNumbers());
    }

    void DoStart() {
        // Starts at 0, so the first call sets 1 and the first step adds RightAssemblyIndex; steps
        // then alternate between Left and Right.
        pigFootIndex++;
        if (pigFootIndex > 1) pigFootIndex = 0;
        if (pigFootIndex == 1) {
            OperationRightNumber.setCurrentChildIndex(RightAssemblyIndex);
            OperationRightNumber.CurrentChild.transform.DOScale(1,0.5f).SetEase(Ease.Linear).SetDelay(0.5f);
            OperationRightNumber.CurrentChild.GetComponent<SpriteRenderer>().color = new Color(255,255,0,255);
        }
        else {
            OperationRightNumber.setCurrentChildIndex(LeftAssemblyIndex);
            OperationRightNumber.CurrentChild.transform.DOScale(1,0.5f).SetEase(Ease.Linear).SetDelay(0.5f);
            OperationRightNumber.CurrentChild.GetComponent<SpriteRenderer>().color = new Color(255,0,255,255);
        }
        plus.transform.DOScale(1,0.5f).SetEase(Ease.Linear).SetDelay(0.5f);
        // Shows the sum reached so far, then moves summIndex to the new target, whose collider is
        // enabled next. With Left 3 and Right 5, the targets go 8, 11, 16, 19, 24, 27.
        GetLeftNumbersIndex();
        MoonNumbers[summIndex].GetComponent<CircleCollider2D>().enabled = true;
        // Once the moon has turned past 200 degrees, numbers 0 to 9 are hidden; eulerAngles.z is
        // read in the 0 to 360 range.
        if (Moon.transform.eulerAngles.z > 200) {
            for (var i = 0; i < 10; i++) {
                MoonNumbers[i].gameObject.SetActive(false);
            }
        }
        pigHead.setCurrentChildIndex(0);
        canClick = true;
    }
    //Sound system; runs coroutine in parallel with game
    IEnumerator SayNumbers() {
        // Set here as well as in ReListenButtonClicked, so the first run from Start also blocks
        // the re-listen button until it ends.
        isSpeechPlaying = true;
        AudibleSound speech = null;
        reListenSound = null;

        // A SoundClip is not played immediately after calling Play(), but when Unity is ready to broadcast the sound.
        // That's why we wait for the sound length, which is known only after play.
        speech = sManager.Play(speechFXClip[0]);
        //wait for the speech to finish
        yield return new WaitForSeconds(speech.Length);
        // Only the addend clips go into reListenSound. The sequence always speaks the starting
        // left and right addends, not the current sum.
        reListenSound = sManager.Play(speechFXClip[LeftAssemblyIndex]);
        yield return new WaitForSeconds(reListenSound.Length);
        speech = sManager.Play(speechFXClip[1]);
        yield return new WaitForSeconds(speech.Length);
        reListenSound = sManager.Play(speechFXClip[RightAssemblyIndex]);
        yield return new WaitForSeconds(reListenSound.Length);
        isSpeechPlaying = false;
    }
//shows the current sum and returns the next sum index
    public int GetLeftNumbersIndex() {
      // Walks the decimal digits of the current sum. A single digit goes in slot 0, shifted 0.12
      // left of slot 1, with slot 1 hidden. For two digits, e.g. 16, '1' goes in slot 0 at
      // fNumPosition and '6' in slot 1.
      string digits = summIndex.ToString();
      char[] digitChars = digits.ToCharArray();
      for (int i=0; i<digits.Length; i++)
      {
          //convert number from string to int
          int index = Int32.Parse(digitChars[i].ToString()); 
          if (summIndex <= 9) {
              Vector3 newPosition = new Vector3(OperationLeftNumber[1].transform.position.x - 0.12f, OperationLeftNumber[1].transform.position.y);
              OperationLeftNumber[0].transform.position = newPosition;
              OperationLeftNumber[0].setCurrentChildIndex(index);
              OperationLeftNumber[0].CurrentChild.transform.DOScale(1, 0.5f).SetEase(Ease.Linear).SetDelay(0.5f);
              OperationLeftNumber[1].gameObject.SetActive(false);
            }
          else {
              OperationLeftNumber[0].transform.position = fNumPosition;
              OperationLeftNumber[1].gameObject.SetActive(true);
              OperationLeftNumber[i].setCurrentChildIndex(index);
              OperationLeftNumber[i].CurrentChild.transform.DOScale(1, 0.5f).SetEase(Ease.Linear).SetDelay(0.5f);
           }
      }
      // Adds this step's addend and stores its rotation for the next correct click, e.g. sum 3
      // with Right 5 gives summIndex 8 and MoonMaxRotation 56.25.
      if (pigFootIndex == 1) {
          summIndex = summIndex + RightAssemblyIndex;
          MoonMaxRotation = RightAssemblyIndex * MoonPortionIndex;
      }
      else {
          summIndex = summIndex + LeftAssemblyIndex;
          MoonMaxRotation = LeftAssemblyIndex * MoonPortionIndex;
      }
      return summIndex;
    }

    //Sound system
    //parameter "target" represents the target which triggered the mouse event
    //"type" represents the mouse event type
    private void ReListenButtonClicked(GameObject target, MouseEventType type) {
        // Ignored while a spoken sequence runs, and during the animation after a correct click,
        // when canClick is false.
        if (isSpeechPlaying) return;
        if (type == MouseEventType.MOUSE_DOWN && canClick) {
            isSpeechPlaying = true;
            StartCoroutine(SayNumbers());
        }
    }
    private void ClickedNumber(GameObject target, MouseEventType type) {
        if (type == MouseEventType.MOUSE_DOWN && canClick){
            // The target is the number GameObject whose listener fired, so its array index is the
            // value clicked.
            var targetIndex = Array.IndexOf(MoonNumbers, target);
            
            if (targetIndex == summIndex)
            {
                // Blocks further clicks until the jump completes and DoStart sets canClick again.
                canClick = false;
                Debug.Log("Good Click");
                MoonNumbers[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
                sManager.Play(goodFXClip);
                OperationRightNumber.CurrentChild.transform.DOScale(0,0.5f).SetEase(Ease.Linear).SetDelay(0.5f);
                plus.transform.DOScale(0,0.5f).SetEase(Ease.Linear).SetDelay(0.5f);
                for (var i = 0; i < OperationLeftNumber.Length; i++) {
                OperationLeftNumber[i].CurrentChild.transform.DOScale(0,0.5f).SetEase(Ease.Linear).SetDelay(0.5f);
                }
                MoonNumbers[targetIndex].transform.DOScale(1.3f, 0.5f).SetEase(Ease.OutBack);
                
                // Returns every lower number to scale 1, undoing earlier 1.3 highlights.
                for (var i = 0; i < targetIndex; i++) {
                    MoonNumbers[i].transform.DOScale(1, 0.2f).SetEase(Ease.Linear);
                }

                pigHead.setCurrentChildIndex(1);
                Instantiate(goodEffect, effectPosition.transform.position, Quaternion.identity);
                pigJumpSequence.setCurrentChildIndex(2);
                // Taken from the current angle before the 1-second rotation below starts; that
                // rotation runs alongside the pig's 1-second jump.
                var angles = new Vector3(0,0,Moon.transform.eulerAngles.z + MoonMaxRotation);
                Pig.transform.DOJump(Pig.transform.position,3f,0,1f,false).SetEase(Ease.Linear).OnComplete(() =>
                {
                    pigJumpSequence.setCurrentChildIndex(pigFootIndex);
                    // summIndex still holds the value just clicked here, since DoStart has not
                    // advanced it yet. The pair 3 and 5 ends at 27, and any sum of 30 or more also
                    // ends the game.
                    if (LeftAssemblyIndex == 3 && RightAssemblyIndex == 5 && summIndex == 27) 
                    {
                        Debug.Log("END GAME GOOD");
                        CanInvoke = false;
                        die(1);
                    }
                    else if (summIndex >= 30)
                    {
                        Debug.Log("END GAME GOOD");
                        CanInvoke = false;
                        die(1);
                    }
                    // Once either end branch has run, no new step is set up.
                    if (CanInvoke)
                    {
                       DoStart(); 
                    }
                    
                });
                Moon.transform.DORotate(angles, 1, RotateMode.FastBeyond360).SetEase(Ease.Linear);
                return;
            }
            else {
                MoonNumbers[targetIndex].transform.DOScale(1.3f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    MoonNumbers[targetIndex].transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
                });
                Debug.Log("Bad Click");
                // The wrong number's collider stays off unless DoStart later enables it as a
                // target, so repeated clicks on it cost no further lives.
                MoonNumbers[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
                sManager.Play(badFXClip);
                pigHead.setCurrentChildIndex(2);
                // A return of 0 from decreaseLifes ends the game through die(0) and blocks further
                // clicks; the winning paths call die(1).
                if (lifeHUD.decreaseLifes() == 0) {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                }
            }
        }
    }
    
}
