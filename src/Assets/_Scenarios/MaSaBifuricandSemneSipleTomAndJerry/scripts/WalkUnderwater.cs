/*
 * Runs an underwater number round in which the player must click, among the visible water objects,
 * the one showing the largest number. A correct click flies that number into the next empty
 * square, and a wrong click costs a life; reaching zero lives ends with die(0). When every square
 * is filled, a stars effect plays and the scene scrolls to a fresh set of objects. After the third
 * completed screen the pig and bunny walk off and die(1) is called. Clicking is gated by canClick,
 * which is closed during each animation and reopened when it finishes.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Extensions.MonoBehaviourExtension;
using EduUtils.Model;
using EduUtils.Visual.UITK;
using EduUtils.Visual;
using EduUtils.Visual.Animation;
using EduUtils.Visual.VideoPlayerProj;
using EduUtils.Extensions.GameObjectExtension;
using EduUtils.Locale;
using EduUtils.Interface;
using EduUtils.Scene;
using EduUtils.UI;
using EduUtils.Audio;
using SoundManager = EduUtils.Sound.SoundManager;
using SoundClip = EduUtils.Sound.SoundClip;

public class WalkUnderwater : MainGameScript {
  /// <summary>
  /// World x the bunny walks to once the last screen is done; pigEndX is the pig's matching target.
  /// </summary>
  public float bunnyEndX = 4.71f;
  public float pigEndX = 6.02f;

  /// <summary>
  /// Duration in seconds of a correctly clicked number's flight into its square.
  /// </summary>
  public float numbersMoveSpeed = 0.5f;
	/// <summary>
	/// World x offset the background scrolls per screen. Water objects are first pushed by its
	/// negation, so with the default -19.2 they jump 19.2 units right.
	/// </summary>
	public float movingBgAmount = -19.2f;
	/// <summary>
	/// Duration of the background scroll; a square's rise and fall each take half of it, and the
	/// final walk takes 0.75 of it.
	/// </summary>
	public float movingSpeed = 3f;

  public LifeHUD lifeHUD;

  [Space]
  public AudioClip goodFX;
  public AudioClip badFX;

  public ParticleSystemCleaner goodEffectPrefab;
  public ParticleSystemCleaner starsEffectPrefab;

  [Space]
  public Transform movingBg;

  /// <summary>
  /// Squares are filled in index order, and squareNumbers[i] holds the tens (element 0) and units
  /// (element 1) digit sprites of squares[i], so both arrays must have the same length.
  /// </summary>
  public ObjectSequence[] squares;
  public MultiDimensionalSpriteArray[] squareNumbers;

  /// <summary>
  /// Entry i of waterObjects, waterObjectNumbers and waterObjectNumberTransforms describes the same
  /// object. Index order also fixes which randomizer picks each object's look.
  /// </summary>
  public ObjectSequence[] waterObjects;
  public MultiDimensionalSpriteArray[] waterObjectNumbers;
  public Transform[] waterObjectNumberTransforms;

  [Space]
  public Animator pigAnimator;
  public Animator bunnyAnimator;
  public Transform bunnyTransform;
  public Transform pigTransform;
  public Transform cameraTransform;

  /// <summary>
  /// Gate for WaterObjectClicked; it is false while a number flies, while the screen scrolls and
  /// after the game ends.
  /// </summary>
  public bool canClick = false;

  private Randomizer rndSquare;
  private Randomizer rndWaterNumber;

  private Randomizer rndWood;
  private Randomizer rndFish;
  private Randomizer rndGroundStuff;

  /// <summary>
  /// Square that receives the next correct number; putQ resets it to 0.
  /// </summary>
  int currentSquareIndex;

  /// <summary>
  /// Count of completed screens; the third completion triggers the final walk instead of another
  /// scroll.
  /// </summary>
  private int screenCount;

  /// <summary>
  /// Value the player must click next: the largest number among active water objects, or -1 when
  /// none are active.
  /// </summary>
  private int maxNumber = -1;
  /// <summary>
  /// Objects clicked wrongly since the last correct click, so each costs at most one life until
  /// then.
  /// </summary>
  private List<ObjectSequence> alreadyClicked;

  /// <summary>
  /// Local positions captured before any correct click reparents a number group, so SetWaterObjects
  /// can put the groups back.
  /// </summary>
  private Vector3[] circleNumberInitalPositions;

  private SoundManager sManager;
  private SoundClip goodFXClip;
  private SoundClip badFXClip;

  void Start() {
    SoundManager.reset();
    sManager = SoundManager.getInstance();
    goodFXClip = sManager.addSound(goodFX, "SFX");
    badFXClip = sManager.addSound(badFX, "SFX");

    circleNumberInitalPositions = new Vector3[waterObjectNumberTransforms.Length];

    for (int i = 0; i < waterObjectNumberTransforms.Length; i++) {
      circleNumberInitalPositions[i] = waterObjectNumberTransforms[i].localPosition;
    }

    foreach (ObjectSequence obj in waterObjects) {
        obj.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += WaterObjectClicked;
    }

    // Built from squares[0]'s children, so every square is expected to offer the same set of
    // looks.
    rndSquare = new Randomizer(squares[0].children, true);
    foreach (ObjectSequence obj in squares) {
        obj.setCurrentChildIndex(rndSquare.getRandom());
    }

    rndWaterNumber = new Randomizer(1, 31);

    // Objects 1 and 2 share rndFish and objects 3 and 4 share rndGroundStuff, as SetWaterObjects
    // shows.
    rndWood = new Randomizer(waterObjects[0].children, true);
    rndFish = new Randomizer(waterObjects[1].children, true);
    rndGroundStuff = new Randomizer(waterObjects[3].children, true);

    for (int i = 0; i < squareNumbers.Length; i++) {
      for (int j = 0; j < squareNumbers[i].elements.Length; j++) {
        squareNumbers[i][j].gameObject.SetActive(false);
      }
    }

    SetWaterObjects();

    // putQ creates alreadyClicked, so it has to run before any click is handled.
    putQ();
  }

  void WaterObjectClicked(ObjectSequence target, MouseEventType type) {
    if (type == MouseEventType.DOWN && canClick) {
      if (!alreadyClicked.Contains(target)) {
        // Relies on the parallel arrays: the same index selects this object's number transform.
        int index = System.Array.IndexOf(waterObjects, target);

        Transform numbers = waterObjectNumberTransforms[index];

        ObjectSequence numberTenths = numbers.GetChild(0).gameObject.GetComponent<ObjectSequence>();
        ObjectSequence numberUnits = numbers.GetChild(1).gameObject.GetComponent<ObjectSequence>();

        int clickedNumberDetected;
        // With the tens digit visible, tens index 2 and units index 7 read as 27; otherwise only
        // the units index counts.
        if (numbers.GetChild(0).gameObject.activeSelf) {
          clickedNumberDetected = numberTenths.CurrentChildIndex * 10 + numberUnits.CurrentChildIndex;
        } else {
          clickedNumberDetected = numberUnits.CurrentChildIndex;
        }

        if (clickedNumberDetected == maxNumber) {
          canClick = false;
          Debug.Log("GOOD CLICK");
          sManager.Play(goodFXClip);

          // A correct answer clears earlier misses, so those objects can cost a life again against
          // the new maximum.
          alreadyClicked = new List<ObjectSequence>();

          // Reparenting first makes the tween to local zero land on the square's centre.
          numbers.parent = squares[currentSquareIndex].transform;

          // The object hides after 0.1 s, and only then is maxNumber recomputed without it.
          StartCoroutine(HideObject(target.gameObject, 0.1f));

          Instantiate(
            goodEffectPrefab,
            target.transform.position,
            Quaternion.identity
          );

          numbers.DOLocalMove(Vector3.zero, numbersMoveSpeed)
                  .SetEase(Ease.InOutQuad)
                  .OnComplete(() => CheckIfSquareAreFull(numbers));

        } else {
          Debug.Log("BAD CLICK");
          sManager.Play(badFXClip);

          alreadyClicked.Add(target);
          // decreaseLifes returns the remaining lives; zero ends the game as a loss.
          if (lifeHUD.decreaseLifes() == 0) {
            canClick = false;
            Debug.Log("END GAME BAD");
            die(0);
          }
        }
      }
    }
  }

  IEnumerator HideObject(GameObject objectToHide, float waitTime) {
    yield return new WaitForSeconds(waitTime);

    objectToHide.SetActive(false);
    maxNumber = GetMaxNumber();
  }
	
	/// <summary>
	/// Hides the flown number group and shows its digits in the current square's own sprites
	/// instead.
	/// </summary>
	void CheckIfSquareAreFull(Transform waterObjectNumbers) {
    waterObjectNumbers.gameObject.SetActive(false);

    ObjectSequence waterObjectTenths = waterObjectNumbers.GetChild(0).gameObject.GetComponent<ObjectSequence>();
    ObjectSequence waterObjectUnits = waterObjectNumbers.GetChild(1).gameObject.GetComponent<ObjectSequence>();

    if (waterObjectTenths.gameObject.activeSelf) {
      int numberTenthsToSet = waterObjectTenths.CurrentChildIndex;
      squareNumbers[currentSquareIndex][0].setCurrentChildIndex(numberTenthsToSet);
      squareNumbers[currentSquareIndex][0].gameObject.SetActive(true);

      // A two-digit value shifts the units sprite right to make room for the tens; a single digit
      // is centred at x 0.
      squareNumbers[currentSquareIndex][1].transform.localPosition = new Vector3(
        0.2430005f,
        squareNumbers[currentSquareIndex][1].transform.localPosition.y,
        0f
      );
    } else {
      squareNumbers[currentSquareIndex][1].transform.localPosition = new Vector3(
        0f,
        squareNumbers[currentSquareIndex][1].transform.localPosition.y,
        0f
      );
    }

    int numberUnitsToSet = waterObjectUnits.CurrentChildIndex;
    squareNumbers[currentSquareIndex][1].setCurrentChildIndex(numberUnitsToSet);
    squareNumbers[currentSquareIndex][1].gameObject.SetActive(true);

    // Filling the last square plays the stars effect, and its ParticleSystemDone event starts the
    // scroll.
    currentSquareIndex++;
    if (currentSquareIndex < squares.Length) {
      canClick = true;
    } else {
      sManager.Play(goodFXClip);

      ParticleSystemCleaner effect = Instantiate(
        starsEffectPrefab,
        Vector3.zero,
        Quaternion.identity
      );
      effect.ParticleSystemDone += StartMovingToTheNextScreen;
    }
	}

  void StartMovingToTheNextScreen(ParticleSystemEvent target) {
    screenCount++;

    if (screenCount > 2) {
      // Moving bunny
      bunnyTransform.DOMoveX(bunnyEndX, movingSpeed * 0.75f)
                  .SetEase(Ease.Linear);

      // Moving pig
      pigTransform.DOMoveX(pigEndX, movingSpeed * 0.75f)
                  .SetEase(Ease.Linear)
                  .OnComplete(EndGame);

      pigAnimator.Play("porc_walking", 0);
      bunnyAnimator.Play("tup_walking", 0);
    } else {

      // Objects move opposite to the scroll, then SetWaterObjects re-shows and re-randomizes them
      // before the background starts.
      foreach (ObjectSequence obj in waterObjects) {
        obj.transform.position = new Vector3(
          obj.transform.position.x + -1f * movingBgAmount,
          obj.transform.position.y,
          0
        );
      }
      SetWaterObjects();

      // Setting animations
      pigAnimator.Play("porc_walking", 0);
      bunnyAnimator.Play("tup_walking", 0);

      // putQ runs only when the scroll finishes, so clicks stay disabled during it.
      movingBg.DOMoveX(movingBg.position.x + movingBgAmount, movingSpeed)
              .SetEase(Ease.InOutQuad)
              .OnComplete(putQ);

      MoveSquares();
    }
  }

  /// <summary>
  /// Each square rises to y 6.45, has its digits hidden at that moment, and then falls to y 4.3.
  /// With the default movingSpeed of 3, that is 1.5 s up and 1.5 s down, matching the background
  /// scroll.
  /// </summary>
  private void MoveSquares() {
    for (int i = 0; i < squareNumbers.Length; i++) {
      squares[i].transform.DOMoveY(6.45f, movingSpeed * 0.5f)
                  .SetEase(Ease.Linear);

      StartCoroutine(HideUpperNumbers(i, movingSpeed * 0.5f));

      squares[i].transform.DOMoveY(4.3f, movingSpeed * 0.5f)
                  .SetEase(Ease.Linear)
                  .SetDelay(movingSpeed * 0.5f);
    }
  }

  /// <summary>
  /// Clears one square's digit sprites while it is raised, so it comes back down empty.
  /// </summary>
  IEnumerator HideUpperNumbers(int index, float waitTime) {
    yield return new WaitForSeconds(waitTime);

    for (int i = 0; i < squareNumbers[index].elements.Length; i++) {
      squareNumbers[index][i].gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Called from the pig's walk tween and ends the game as a win.
  /// </summary>
  void EndGame() {
    Debug.Log("END GAME GOOD");
    die(1);
  }

  /// <summary>
  /// Starts a screen with idle animations, no misses, the first square, the new largest number and
  /// clicks enabled.
  /// </summary>
  void putQ() {
    // Set Animations
    pigAnimator.Play("porc_idle", 0);
    bunnyAnimator.Play("tup_idle", 0);

    alreadyClicked = new List<ObjectSequence>();

    currentSquareIndex = 0;

    maxNumber = GetMaxNumber();

    canClick = true;
  }

  /// <summary>
  /// Correct clicks reparent number groups to squares, so each group is first returned to its
  /// object at its recorded position.
  /// </summary>
  void SetWaterObjects() {
    for (int i = 0; i < waterObjectNumberTransforms.Length; i++) {
      if (waterObjectNumberTransforms[i].parent != waterObjects[i].transform) {
        waterObjectNumberTransforms[i].parent = waterObjects[i].transform;
        waterObjectNumberTransforms[i].localPosition = circleNumberInitalPositions[i];
      }

      if (!waterObjectNumberTransforms[i].gameObject.activeSelf) {
        waterObjectNumberTransforms[i].gameObject.SetActive(true);
      }
    }

    foreach (ObjectSequence waterObject in waterObjects) {
      if (!waterObject.gameObject.activeSelf) {
        waterObject.gameObject.SetActive(true);
      }
    }

    waterObjects[0].setCurrentChildIndex(rndWood.getRandom());
    waterObjects[1].setCurrentChildIndex(rndFish.getRandom());
    waterObjects[2].setCurrentChildIndex(rndFish.getRandom());
    waterObjects[3].setCurrentChildIndex(rndGroundStuff.getRandom());
    waterObjects[4].setCurrentChildIndex(rndGroundStuff.getRandom());

    // A number below 10 hides the tens sprite and centres the units, so 7 shows one digit at x 0.
    // The number 14 sets tens 1 and units 4 and shifts the units sprite to x 0.165.
    for (int i = 0; i < waterObjectNumbers.Length; i++) {
      var randomNumber = rndWaterNumber.getRandom();

      if (randomNumber < 10) {
        if (waterObjectNumbers[i][0].gameObject.activeSelf) {
          waterObjectNumbers[i][0].gameObject.SetActive(false);
        }

        waterObjectNumbers[i][1].setCurrentChildIndex(randomNumber);

        waterObjectNumbers[i][1].transform.localPosition = new Vector3(
          0f,
          waterObjectNumbers[i][1].transform.localPosition.y,
          0f
        );
      } else {
        if (!waterObjectNumbers[i][0].gameObject.activeSelf) {
          waterObjectNumbers[i][0].gameObject.SetActive(true);
        }

        waterObjectNumbers[i][0].setCurrentChildIndex(randomNumber / 10);
        waterObjectNumbers[i][1].setCurrentChildIndex(randomNumber % 10);

        waterObjectNumbers[i][1].transform.localPosition = new Vector3(
          0.165f,
          waterObjectNumbers[i][1].transform.localPosition.y,
          0f
        );
      }
    }
  }

  /// <summary>
  /// Decodes digits the same way as WaterObjectClicked. Inactive objects, which were already
  /// answered, are skipped, and -1 is returned when all are hidden.
  /// </summary>
  int GetMaxNumber() {
    int currentMax = -1;
    int number;

    for (int i = 0; i < waterObjectNumbers.Length; i++) {
      if (waterObjects[i].gameObject.activeSelf) {
        if (waterObjectNumbers[i][0].gameObject.activeSelf) {
          number = waterObjectNumbers[i][0].CurrentChildIndex * 10 + waterObjectNumbers[i][1].CurrentChildIndex;
        } else {
          number = waterObjectNumbers[i][1].CurrentChildIndex;
        }

        if (number > currentMax) {
          currentMax = number;
        }
      }
    }

    return currentMax;
  }
}
