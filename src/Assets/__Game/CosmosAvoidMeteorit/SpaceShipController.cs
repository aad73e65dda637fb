/*
 * Steers the ship in four directions from on-screen arrows or arrow and WASD keys, stepping it
 * through InvokeRepeating until it hits a collider. Choosing a direction hides the arrows, locks
 * key input and blocks that same direction from being chosen again. Hitting a "rock" stops the
 * ship and reopens keys after 0.2 s. Hitting anything else finishes the level: from level.index 6
 * up the game ends through level.EndGame; otherwise waitForNextLevel plays the transition,
 * increments level.index and calls level.Start.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class SpaceShipController : MonoBehaviour
{
    public ParticleSystemCleaner goodEffect;
    public GameObject whiteBg;

    public GameObject[] shipArrow;
    public GameObject shipSprite;

    private Vector2 moveVector;
    /// <summary>
    /// Interval in seconds between Movement calls, not a distance.
    /// </summary>
    private float speed = 0.01f;
    /// <summary>
    /// Divisor for the direction, so each step moves 1/12 of a unit.
    /// </summary>
    private float moveSpeed = 12;

    public LevelChanger level;
    /// <summary>
    /// Cleared at game end so a pending level transition does nothing.
    /// </summary>
    public bool CanInvoke = true;
    /// <summary>
    /// The direction last chosen stays false, even after a rock stops the ship, until another
    /// direction is chosen or a new level resets all four.
    /// </summary>
    public bool left = true;
    public bool right = true;
    public bool up = true;
    public bool down = true;

    /// <summary>
    /// Direction of travel; Update turns it into moveVector every frame.
    /// </summary>
    private Vector2 vector = Vector2.up;
    [HideInInspector]
    public bool IsMoving = false;

    private int targetIndex;
    private void Start()
    {
        foreach (var item in shipArrow)
        {
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedArrow;
        }
        gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += SpaceShiptTriggerEnter;
        // Movement runs every speed seconds from 0.5 s on, whether or not the ship moves; IsMoving
        // gates each step.
        InvokeRepeating("Movement", 0.5f, speed);
    }
    [HideInInspector]
    public bool canPress = true;
    private void ClickedArrow(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseUp)
        {
            targetIndex = System.Array.IndexOf(shipArrow, target);

            // shipArrow order is up, right, left, down; a click on the direction last taken is
            // ignored.
            if (targetIndex == 0 && up == true)
            {
                level.sManager.Play(level.clickFXClip);
                ArrowActivated();
                right = true;
                up = false;
                down = true;
                left = true;
                canPress = false;
                IsMoving = true;
                vector = Vector2.up;
                // Only shipSprite is rotated; this code never rotates the root transform that
                // Translate moves, so steps keep its axes.
                shipSprite.transform.rotation = Quaternion.identity;
                // Set here too, though Update also recomputes it each frame.
                moveVector = vector / moveSpeed;
            }
            else
            if (targetIndex == 1 && right == true)
            {
                level.sManager.Play(level.clickFXClip);
                ArrowActivated();
                right = false;
                up = true;
                down = true;
                left = true;
                canPress = false;
                IsMoving = true;
                vector = Vector2.right;
                shipSprite.transform.rotation = Quaternion.Euler(0, 0, -90);
                moveVector = vector / moveSpeed;
            }
            else
            if (targetIndex == 2 && left == true)
            {
                level.sManager.Play(level.clickFXClip);
                ArrowActivated();
                right = true;
                up = true;
                down = true;
                left = false;
                canPress = false;
                IsMoving = true;
                vector = -Vector2.right;
                shipSprite.transform.rotation = Quaternion.Euler(0, 0, 90);
                moveVector = vector / moveSpeed;
            }
            else
            if (targetIndex == 3 && down == true)
            {
                level.sManager.Play(level.clickFXClip);
                ArrowActivated();
                right = true;
                up = true;
                down = false;
                left = true;
                canPress = false;
                IsMoving = true;
                vector = -Vector2.up;
                shipSprite.transform.rotation = Quaternion.Euler(0, 0, -180);
                moveVector = vector / moveSpeed;
            }
        }
    }
    /// <summary>
    /// Hides all arrows while the ship travels; they return when it stops or a new level starts.
    /// </summary>
    private void ArrowActivated()
    {
        for (int i = 0; i < shipArrow.Length; i++)
        {
            shipArrow[i].SetActive(false);
        }
    }

    private System.Collections.IEnumerator waitForClick()
    {
        yield return new WaitForSeconds(0.2f);
        canPress = true;
    }
    /// <summary>
    /// Any collider whose name contains "rock" only stops the ship; every other collider counts as
    /// the level's goal.
    /// </summary>
    private void SpaceShiptTriggerEnter(ColliderEventSystem eventTarget, Collider2D other)
    {
        float delay = 1f;
        if (other.name.Contains("rock"))
        {
            IsMoving = false;
            // Keys come back 0.2 s later, while the arrows show at once.
            StartCoroutine(waitForClick());
            for (int i = 0; i < shipArrow.Length; i++)
            {
                shipArrow[i].SetActive(true);
            }
        }
        else
        {
            // Reaching the goal at index 6 or higher ends the game instead of loading another
            // level.
            if (level.index >= 6)
            {
                CanInvoke = false;
                IsMoving = false;
                canPress = false;
                whiteBg.GetComponent<SpriteRenderer>().DOFade(1, 1f).SetEase(Ease.Linear);
                level.EndGame();
            }
            else
            {
                Debug.Log("End level " + level.index);
                // The coroutine runs to its first wait before the next line clears IsMoving.
                StartCoroutine(waitForNextLevel(delay));
                IsMoving = false;

            }
        }
    }
    private void Update()
    {
        // Keys are checked in order right, up, down, left; only the first held key whose direction
        // is allowed takes effect.
        if (canPress)
        {
            if ((Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) && right == true)
            {
                level.sManager.Play(level.clickFXClip);
                ArrowActivated();
                right = false;
                up = true;
                down = true;
                left = true;
                canPress = false;
                IsMoving = true;
                vector = Vector2.right;
                shipSprite.transform.rotation = Quaternion.Euler(0, 0, -90);
            }
            else
            if ((Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) && up == true)
            {
                level.sManager.Play(level.clickFXClip);
                ArrowActivated();
                up = false;
                right = true;
                down = true;
                left = true;
                canPress = false;
                IsMoving = true;
                vector = Vector2.up;
                shipSprite.transform.rotation = Quaternion.identity;
            }
            else
            if ((Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) && down == true)
            {
                level.sManager.Play(level.clickFXClip);
                ArrowActivated();
                right = true;
                up = true;
                down = false;
                left = true;
                canPress = false;
                IsMoving = true;
                vector = -Vector2.up;
                shipSprite.transform.rotation = Quaternion.Euler(0, 0, -180);
            }
            else
            if ((Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) && left == true)
            {
                level.sManager.Play(level.clickFXClip);
                ArrowActivated();
                right = true;
                up = true;
                down = true;
                left = false;
                canPress = false;
                IsMoving = true;
                vector = -Vector2.right;
                shipSprite.transform.rotation = Quaternion.Euler(0, 0, 90);
            }
        }
        // Recomputed every frame so keyboard choices, which only set vector, reach the next
        // Movement step.
        moveVector = vector / moveSpeed;
    }

    /// <summary>
    /// Each InvokeRepeating call moves the root transform by moveVector in its local space, and
    /// nothing moves while IsMoving is false. Example: up gives (0, 1/12) per call.
    /// </summary>
    private void Movement()
    {
        if (IsMoving == true)
        {
            transform.Translate(moveVector);
        }
    }

    /// <summary>
    /// Shrinks the ship, plays the good sound and effect, and fades the white overlay in, then
    /// waits delay seconds. Then it fades the overlay out, advances level.index, restarts the
    /// level, clears all direction locks, reopens input, regrows the ship and shows the arrows.
    /// Skipped entirely once CanInvoke is false.
    /// </summary>
    private System.Collections.IEnumerator waitForNextLevel(float delay)
    {
        if (CanInvoke == true)
        {
            yield return new WaitForSeconds(0.1f);
            shipSprite.transform.DOScale(0, 0.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);

            level.sManager.Play(level.goodFXClip);
            Instantiate(goodEffect, shipSprite.transform.position, Quaternion.identity);

            yield return new WaitForSeconds(0.5f);
            whiteBg.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(delay);
            whiteBg.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetEase(Ease.Linear);
            level.index++;
            level.Start();
            right = true;
            up = true;
            down = true;
            left = true;
            canPress = true;
            shipSprite.transform.DOScale(1, 0.5f).SetEase(Ease.Linear);
            foreach (var item in shipArrow) item.SetActive(true);
        }
    }
}
