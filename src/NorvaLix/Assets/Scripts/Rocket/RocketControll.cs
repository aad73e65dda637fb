/*
 * Drives a player-steered object that slides horizontally and reacts to whatever it touches,
 * judged by substrings of the other collider's name. Start resets the SoundManager, registers
 * three effects, fades out a white overlay and subscribes RocketTrigger to collider enter events.
 * While canClick is true, Update feeds horizontal input into Move, which eases the velocity and
 * clamps the position. RocketTrigger tests each name independently, so one name can match several
 * branches. Collecting needToCollect effects ends the game as a win, and running out of lives ends
 * it as a loss.
 */
using System;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = System.Random;

public class RocketControll : EduUtils.Interface.MainGameScript
{
	public LifeHUD lifeHUD;

	public AudioClip goodFX;

	public AudioClip badFX;

	public AudioClip jumpFX;

	public GameObject whiteBg;

	public PlatformGO spawner;

	public GameObject silverPuff;

	public GameObject bar;

	private Vector2 moveDirection = Vector2.zero;

	public float acceleration;

	public bool canClick;

	private float moveSpeed = 20f;

	/// <summary>
	/// number that the player currently collected (how many times bug went through gate (effect collider))
	/// </summary>
	[ReadOnly] public int collectedStars;

	[ReadOnly] public int needToCollect = 20;

	/// <summary>
	/// Next Y scale for the bar. Each collected effect applies it, then adds 0.05, so with the
	/// default 20 collects the bar reaches 1.0.
	/// </summary>
	private float barScaleIndex = 0.05f;
	
	public SoundManager sManager;

	public SoundClip goodFXClip;

	public SoundClip badFXClip;

	public SoundClip jumpFXClip;


	void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		jumpFXClip = sManager.addSound(jumpFX, "SFX");

		whiteBg.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);

		gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += RocketTrigger;

		canClick = true;
	}

	private void RocketTrigger(ColliderEventSystem eventTarget, Collider2D other)
	{
		if(gameIsDead)
			return;
		if (other.name.Contains("platform1") || other.name.Contains("platform2") ||
		    other.name.Contains("platform3") || other.name.Contains("platform4") ||
		    other.name.Contains("platform5") || other.name.Contains("platform6") || other.name.Contains("platform7"))
		{
			// The collider stays off during the rise, so the same platform cannot retrigger the
			// bounce. It is re-enabled when the upward tween completes.
			gameObject.GetComponent<PolygonCollider2D>().enabled = false;
			gameObject.transform.DOMoveY(1.2f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
			{
				gameObject.GetComponent<PolygonCollider2D>().enabled = true;
				gameObject.transform.DOMoveY(-3, 0.5f).SetEase(Ease.OutCubic);
			});
		}

		if (other.name.Contains("sphere"))
		{
			sManager.Play(jumpFXClip);
			other.transform.DOScaleY(0.2f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
			{
				other.transform.DOScaleY(0.3052979f, 0.2f).SetEase(Ease.Linear);
				gameObject.GetComponent<PolygonCollider2D>().enabled = false;

				gameObject.transform.DOMoveY(2f, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
				{
					gameObject.transform.DOMoveY(-2, 0.4f).SetEase(Ease.OutCubic);
					gameObject.GetComponent<PolygonCollider2D>().enabled = true;
				});
			});
		}

		if (other.name.Contains("effect"))
		{
			sManager.Play(goodFXClip);
			Destroy(other.gameObject);
			bar.transform.DOScaleY(barScaleIndex, 0.1f).SetEase(Ease.Linear);
			collectedStars++;
			barScaleIndex = barScaleIndex + 0.05f;
			Debug.Log("Collected stars: " + collectedStars);
		}

		if (other.name.Contains("red"))
		{
			sManager.Play(badFXClip);
			// The return value is treated as lives left. At zero, input and wave spawning stop,
			// and the return skips the win check below.
			if (lifeHUD.decreaseLifes() == 0)
			{
				canClick = false;
				spawner.canSpawnWaves = false;
				Debug.Log("END GAME BAD");
				die(0);
				return;
			}
			Instantiate(silverPuff, gameObject.transform.position, Quaternion.identity);
		}

		// This check runs after every trigger, not only after effect hits.
		if (collectedStars >= needToCollect)
		{
			Debug.Log("END GAME GOOD");
			die(1);
			// This destroys only the PlatformGO component, not its GameObject.
			Destroy(spawner);
			Destroy(gameObject);
			whiteBg.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.Linear);
		}
	}

	private void Update()
	{
		if (!canClick)
			return;
		var direction = new Vector2(Input.GetAxisRaw("Horizontal"), 0).normalized;
		Move(direction);
	}

	void Move(Vector2 direction)
	{
		// Velocity approaches the target by acceleration per second. With acceleration 4, full
		// speed from rest takes 0.25 s.
		moveDirection = Vector2.MoveTowards(moveDirection, direction, acceleration * Time.deltaTime);
		var leftScreenBound = (Vector2) Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
		var rightScreenBound = (Vector2) Camera.main.ViewportToWorldPoint(new Vector2(1, 1));
		// The bounds are inset 5 world units from each viewport edge, and only x is clamped.
		rightScreenBound.x = rightScreenBound.x - 5;
		leftScreenBound.x = leftScreenBound.x + 5;
		var position = (Vector2) transform.position;
		position = position + (moveDirection * moveSpeed * Time.deltaTime);
		position.x = Mathf.Clamp(position.x, leftScreenBound.x, rightScreenBound.x);
		transform.position = position;
	}
}
