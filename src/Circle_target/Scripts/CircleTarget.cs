/*
 * Runs a throw-and-hit round. A target circle follows the mouse each frame. Pressing on it grows a
 * charge bar, and releasing throws the popcorn along one of five jump arcs chosen by screen half
 * and how far the bar grew. When the jump lands, WaitPopcornCollision opens the tup and pogo
 * colliders for one second, then resets the popcorn and re-enables input. DoStart picks random
 * variants for the three objects and counts rounds in asked; PopcornCollision calls it and reads
 * asked, toAsk and the sound fields.
 */
using System.Collections;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.GameUtil;
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using System.Collections.Generic;


public class CircleTarget : MainGameScript
{
	public AudioClip goodFXsound;
	public AudioClip badFXsound;
	public AudioClip clickFXsound;
	[HideInInspector] public SoundManager sManager;
	[HideInInspector] public SoundClip goodFXClip;
	[HideInInspector] public SoundClip badFXClip;
	[HideInInspector] public SoundClip clickFXClip;

	public GameObject targetCircle; 
	public GameObject whiteCircle; 

	public GameObject smileyEffect;
	public GameObject middle;

	public ObjectSequence popcorn;
	public ObjectSequence tup;
	public ObjectSequence pogo;

	public int toAsk = 8;
	public bool CanClick = true;

	/// <summary>
	/// Counts rounds started so far, including the one DoStart begins from Start.
	/// </summary>
	public int asked;

	float jumpPower = 2f;
	float duration = 1f;

    Vector3 pocornInitialPosition;
	Randomizer tupIndexRandom;
	Randomizer pogoIndexRandom;
	Randomizer popcornRnd;

	int tupIndex;
	int pogoIndex;
	int popcornIndex;

	bool started = false;
	PolygonCollider2D tupCollider;
	PolygonCollider2D pogoCollider;

	/// <summary>
	/// Holds the world-space cursor written by Update, which ClickedTarget reads to choose the
	/// throw.
	/// </summary>
	Vector3 mousePosition;
	
	void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();

		goodFXClip = sManager.addSound(goodFXsound, "SFX");
		badFXClip = sManager.addSound(badFXsound, "SFX");
		clickFXClip = sManager.addSound(clickFXsound, "SFX");

		// Saved so each throw can put the popcorn back where it began.
		pocornInitialPosition = popcorn.transform.position;

		targetCircle.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(ClickedTarget);

		DoStart();
	}

	void Update()
	{
		// The target circle is moved to the cursor every frame, so the throw aims wherever the
		// cursor is at release.
		mousePosition = EduUtils.Common.EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
		mousePosition.z = 0;
		targetCircle.transform.position = mousePosition;
	}

	public void DoStart()
    {
        tupIndexRandom = new Randomizer(0, 6);
        pogoIndexRandom = new Randomizer(0, 6);
        popcornRnd = new Randomizer(0,4);

        popcornIndex = popcornRnd.getRandom();
        popcorn.setCurrentChildIndex(popcornIndex);

        tupIndex = tupIndexRandom.getRandom();
        // Rerolls until pogo differs from tup, so the two never show the same variant.
        do
        {
            pogoIndex = pogoIndexRandom.getRandom();
        }
        while (pogoIndex == tupIndex);

        tup.setCurrentChildIndex(tupIndex);
        pogo.setCurrentChildIndex(pogoIndex);

        asked++;

        Debug.Log(asked);
    }

    void ClickedTarget(GameObject target, MouseEventType type)
	{
		// A press starts the charge: over one second the middle bar scales toward 1. If the bar
		// starts at 0, its x scale roughly equals the seconds held.
		if ((type == MouseEventType.DOWN) && CanClick)
		{
			started = true;
			targetCircle.transform.DOScale(0.4f, 1f).SetEase(Ease.Linear);
			whiteCircle.transform.DOScale(0.8f, 1f).SetEase(Ease.Linear);
			middle.transform.DOScaleX(1f, 1f).SetEase(Ease.Linear);
		}

		// started makes a release count only after a press on the target.
		if ((type == MouseEventType.UP) && CanClick && started)
		{
			targetCircle.SetActive(false);

			// Input stays locked until WaitPopcornCollision finishes.
			CanClick = false;
			started = false;

            sManager.Play(clickFXClip);

            // Lower half with the bar under 0.25 gives a short throw landing 0.5 below the cursor.
            if (mousePosition.y < 0 && middle.transform.localScale.x < 0.25f)
			{
				Vector3 targetPosition = new Vector3(targetCircle.transform.position.x, targetCircle.transform.position.y - 0.5f);
				popcorn.transform.DOJump(targetPosition, jumpPower, 0, duration, false).SetEase(Ease.Linear).OnComplete(() =>
				{
					// On landing, the popcorn is hidden at once by scale 0 and the hit window
					// opens.
					StartCoroutine(WaitPopcornCollision());
					popcorn.transform.DOScale(0f, 0).SetEase(Ease.Linear);
				});

				popcorn.transform.DOScale(.5f, 1f).SetEase(Ease.Linear);
			}


			else if (mousePosition.y < 0 && (middle.transform.localScale.x > 0.25f && middle.transform.localScale.x < 0.5f))
			{
				// Lower half with the bar between 0.25 and 0.5 gives a higher jump, half a second
				// longer, landing 0.5 above the cursor.
				Vector3 targetPosition = new Vector3(targetCircle.transform.position.x, targetCircle.transform.position.y + 0.5f);
				popcorn.transform.DOJump(targetPosition, jumpPower + .5f, 0, duration + .5f, false).SetEase(Ease.Linear).OnComplete(() =>
				{
					StartCoroutine(WaitPopcornCollision());
					popcorn.transform.DOScale(0f, 0).SetEase(Ease.Linear);
				});

				popcorn.transform.DOScale(.5f, 1f).SetEase(Ease.Linear);
			}

			else if (mousePosition.y < 0 && middle.transform.localScale.x > 0.5f)
			{
				// Lower half with the bar over 0.5 gives the highest jump, three units above the
				// cursor, with the popcorn shrinking to 0.2.
				Vector3 targetPosition = new Vector3(targetCircle.transform.position.x, targetCircle.transform.position.y + 3f);

				popcorn.transform.DOJump(targetPosition, jumpPower + 2f, 0, duration + 1f, false).SetEase(Ease.Linear).OnComplete(() =>
				{
					StartCoroutine(WaitPopcornCollision());
					popcorn.transform.DOScale(0f, 0).SetEase(Ease.Linear);
				});

				popcorn.transform.DOScale(.2f, 1f).SetEase(Ease.Linear);
			}

			else if (mousePosition.y > 0 && middle.transform.localScale.x < 0.5f)
			{
				// Upper half with the bar under 0.5 lands two units below the cursor.
				Vector3 targetPosition = new Vector3(targetCircle.transform.position.x, targetCircle.transform.position.y - 2f);

				popcorn.transform.DOJump(targetPosition, jumpPower, 0, duration, false).SetEase(Ease.Linear).OnComplete(() =>
				{
					StartCoroutine(WaitPopcornCollision());
					popcorn.transform.DOScale(0f, 0).SetEase(Ease.Linear);
				});

				popcorn.transform.DOScale(.5f, 1f).SetEase(Ease.Linear);
			}

			else if (mousePosition.y > 0 && middle.transform.localScale.x > 0.5f)
			{
				// Upper half with the bar over 0.5 gives a long high jump landing 0.5 below the
				// cursor at scale 0.2.
				Vector3 targetPosition = new Vector3(targetCircle.transform.position.x, targetCircle.transform.position.y - 0.5f);
				                      
				popcorn.transform.DOJump(targetPosition, jumpPower + 2f, 0, duration + 1f, false).SetEase(Ease.Linear).OnComplete(() =>
				{
					StartCoroutine(WaitPopcornCollision());
					popcorn.transform.DOScale(0f, 0).SetEase(Ease.Linear);
				});

				popcorn.transform.DOScale(.2f, 1f).SetEase(Ease.Linear);
            }
   			
			// Returns the charge visuals to rest over one second.
			targetCircle.transform.DOScale(0.2085925f, 1f).SetEase(Ease.Linear);
			middle.transform.DOScaleX(0, 1f).SetEase(Ease.Linear);
			whiteCircle.transform.DOScale(0, 1f).SetEase(Ease.Linear);
		}
	}

	IEnumerator WaitPopcornCollision()
	{
		// The colliders are stored in fields because the later OnComplete disables these same
		// ones. They come from the current variants, so they follow DoStart's choice.
		tupCollider = tup.CurrentChild.GetComponent<PolygonCollider2D>();
		pogoCollider = pogo.CurrentChild.GetComponent<PolygonCollider2D>();

		tupCollider.enabled = true;
		pogoCollider.enabled = true;
        // Hits can register only during this one-second window.
        yield return new WaitForSeconds(1f);

		popcorn.transform.position = pocornInitialPosition;
		popcorn.gameObject.SetActive(true);
		// A zero-length tween restores scale 1, and its completion closes the collider window
		// again.
		popcorn.transform.DOScale(1f, 0f).SetEase(Ease.Linear).OnComplete(() =>
		{
			tupCollider.enabled = false;
			pogoCollider.enabled = false;
		});

		targetCircle.SetActive(true);
		CanClick = true;
	}
}
