/*
 * Runs one grid level in which a two-part piece is stepped one cell at a time toward an end
 * trigger. Steps come from the arrow or WASD keys, or from clicking any cell in the piece's row or
 * column. Start wires the input and trigger handlers, gives each obstacle a random child, parents
 * the piece to its starting cell, and then opens input through putQ. Each move updates suriCoord,
 * reparents suris[0] to the target cell and tweens it to that cell's origin, while suriIsMoving
 * blocks further moves. Hits on stars, walls, obstacles and the end play effects, cost lives
 * through mainScript's LifeHUD, or raise DoubleTroubleLevelDone once the end effect has finished.
 */
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;

public class DoubleTrouble : MonoBehaviour
{
    /// <summary>
    /// Supplies the sound manager, clip handles, LifeHUD and die call used by the move and trigger
    /// handlers, so it must be set before the first move or hit.
    /// </summary>
    public DoubleTroubleLevelManager mainScript;

    /// <summary>
    /// Duration in seconds of each one-cell tween, passed as the DOLocalMove time; raising it slows
    /// the piece.
    /// </summary>
    public float suriMoveSpeed = 0.3f;

    /// <summary>
    /// The good effect is spawned at stars and at both end objects; only the copy at ends[0] drives
    /// level completion through its ParticleSystemDone.
    /// </summary>
    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner badEffectPrefab;

    /// <summary>
    /// Indexed as grid[row][column]: the first index follows suriCoord.xCoord, bounded by
    /// grid.rows, and the second follows yCoord, bounded by grid.cols. Clicks only parse if each
    /// cell is named "&lt;prefix&gt;_&lt;x&gt;_&lt;y&gt;".
    /// </summary>
    public GridRep grid;
    /// <summary>
    /// suris[0] is the object that moves and is reparented from cell to cell; suris[1] rides along
    /// as its child. Trigger handlers react only to colliders whose name contains "tup" or "porc".
    /// </summary>
    public GameObject[] suris;
    /// <summary>
    /// Current cell of the piece; its value when Start runs also becomes the restart cell after a
    /// penalty.
    /// </summary>
    public SuriCoordonates suriCoord;

    /// <summary>
    /// Each obstacle needs an ObjectSequence, and the child count of obstacles[0] sets the random
    /// range for all of them.
    /// </summary>
    public GameObject[] obstacles;
    public GameObject[] walls;
    public GameObject[] stars;
    /// <summary>
    /// Only ends[0] gets a trigger handler; ends[1] just receives a matching effect when the end is
    /// reached.
    /// </summary>
    public GameObject[] ends;

    /// <summary>
    /// Gates both keyboard and click input; it is cleared during penalties and at the end, and set
    /// again by putQ and BadEffectDone.
    /// </summary>
    public bool canClick = false;

    KeyboardEventSystem keyboard;

    /// <summary>
    /// Set when a move starts and cleared by CheckMove when the tween completes, so input arriving
    /// mid-tween is dropped instead of stacking moves.
    /// </summary>
    public bool suriIsMoving = false;

    int originalStartPosX;
    int originalStartPosY;

    /// <summary>
    /// Makes the completion branch in EndEntered run once even if several trigger events arrive.
    /// </summary>
    bool isEnd = false;

    [HideInInspector]
    public int pointsToGive;

    public float leftX = -8.789f;
    public float rightX = -3.503f;
    public float topY = 3.777f;
    public float bottomY = -4.7f;

    /// <summary>
    /// Split evenly across stars by integer division, e.g. 120 with 7 stars gives 17 each; with no
    /// stars the division throws.
    /// </summary>
    public int maxPoints = 120;

    private Randomizer rndObstacle;

    public event UnityEngine.Events.UnityAction DoubleTroubleLevelDone;

    // Use this for initialization
    void Start()
    {
        // W, S, D and A are mapped onto the arrow keys, so the handler only has to test the four
        // arrows.
        keyboard = gameObject.AddComponent<KeyboardEventSystem>();
        keyboard.addKey(KeyCode.UpArrow);
        keyboard.addKey(KeyCode.DownArrow);
        keyboard.addKey(KeyCode.RightArrow);
        keyboard.addKey(KeyCode.LeftArrow);
        keyboard.addMap(KeyCode.W, KeyCode.UpArrow);
        keyboard.addMap(KeyCode.S, KeyCode.DownArrow);
        keyboard.addMap(KeyCode.D, KeyCode.RightArrow);
        keyboard.addMap(KeyCode.A, KeyCode.LeftArrow);
        keyboard.KeyBoardEvent += Keyboard_KeyBoardEvent;

        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].elements.Length; j++)
            {
                grid[i][j].GetOrAddComponent<MouseEventSystem>().MouseEvent += GridCellClicked;
            }
        }

        foreach (GameObject star in stars)
        {
            star.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += StarEntered;
        }

        foreach (GameObject wall in walls)
        {
            wall.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += WallEntered;
        }

        // Draws from 1 up to the child count, and the draw is shifted down by one to get a
        // zero-based child index; e.g. 3 children give indices 0 to 2.
        rndObstacle = new Randomizer(1, obstacles[0].GetComponent<ObjectSequence>().children.Length, false);

        foreach (GameObject obstacle in obstacles)
        {
            obstacle.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ObstacleEntered;

            ObjectSequence currentObstacle = obstacle.GetComponent<ObjectSequence>();

            // When the randomizer runs out of numbers it is reset, so more obstacles than children
            // still each get an index.
            if (!rndObstacle.randomRule.hasNumbersLeft())
            {
                rndObstacle.randomRule.Reset();
            }

            currentObstacle.setCurrentChildIndex(rndObstacle.getRandom(false) - 1);
        }

        ends[0].GetOrAddComponent<ColliderEventSystem>().TriggerEntered += EndEntered;

        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        originalStartPosX = suriCoord.xCoord;
        originalStartPosY = suriCoord.yCoord;

        // Only the parent changes here; the local position is first zeroed by the first move's
        // tween.
        suris[0].transform.parent = grid[suriCoord.xCoord][suriCoord.yCoord].transform;

        pointsToGive = maxPoints / stars.Length;

        putQ();
    }

    /// <summary>
    /// Moves one step toward a clicked cell in the same row or column; diagonal cells and the
    /// piece's own cell do nothing. E.g. a click on "cell_2_5" with the piece at (4,5) has a
    /// smaller x and the same y, so it calls moveUp, which goes to (3,5). A name without two
    /// integer parts after underscores throws during parsing.
    /// </summary>
    void GridCellClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.LEFT_CLICK && canClick)
        {
            string[] objectName = target.name.Split('_');
            int xIndex = int.Parse(objectName[1]);
            int yIndex = int.Parse(objectName[2]);

            if (xIndex < suriCoord.xCoord && yIndex == suriCoord.yCoord)
            {
                moveUp();
            }
            else if (xIndex == suriCoord.xCoord && yIndex > suriCoord.yCoord)
            {
                moveRight();
            }
            else if (xIndex > suriCoord.xCoord && yIndex == suriCoord.yCoord)
            {
                moveDown();
            }
            else if (xIndex == suriCoord.xCoord && yIndex < suriCoord.yCoord)
            {
                moveLeft();
            }
        }
    }

    void Keyboard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode)
    {
        if (!canClick)
        {
            return;
        }

        // Only PRESSED events move the piece, so holding a key does not repeat moves.
        if (keyboardEventType == KeyboardEventType.PRESSED)
        {
            if (keyCode == KeyCode.LeftArrow)
            {
                moveLeft();
            }
            else if (keyCode == KeyCode.RightArrow)
            {
                moveRight();
            }
            else if (keyCode == KeyCode.DownArrow)
            {
                moveDown();
            }
            else if (keyCode == KeyCode.UpArrow)
            {
                moveUp();
            }
        }
    }

    /// <summary>
    /// Decreases the column; at column 0 the call is ignored. suriCoord changes before the tween
    /// starts, so the coordinates lead the visible position.
    /// </summary>
    public void moveLeft()
    {
        if (suriIsMoving)
        {
            return;
        }

        if (suriCoord.yCoord > 0)
        {
            suriIsMoving = true;
            suriCoord.yCoord--;

            // suris[1] is detached so that LookAt2D turning suris[0] does not swing it around.
            // Reattaching keeps its world position, and the identity local rotation then aligns it
            // with suris[0].
            suris[1].transform.parent = null;
            suris[0].transform.LookAt2D(grid[suriCoord.xCoord][suriCoord.yCoord].transform);
            suris[1].transform.parent = suris[0].transform;
            suris[1].transform.localRotation = Quaternion.identity;
            // Parenting keeps the world position, so tweening the local position to zero slides
            // the piece linearly to the new cell's origin.
            suris[0].transform.parent = grid[suriCoord.xCoord][suriCoord.yCoord].transform;
            mainScript.sManager.Play(mainScript.clickFXClip);
            suris[0].transform.DOLocalMove(Vector3.zero, suriMoveSpeed).SetEase(Ease.Linear).OnComplete(delegate ()
            {
                CheckMove();
            });
        }
    }

    /// <summary>
    /// Increases the column up to grid.cols - 1; otherwise it follows the same steps as moveLeft.
    /// </summary>
    public void moveRight()
    {
        if (suriIsMoving)
        {
            return;
        }

        if (suriCoord.yCoord < grid.cols - 1)
        {
            suriIsMoving = true;
            suriCoord.yCoord++;

            suris[1].transform.parent = null;
            suris[0].transform.LookAt2D(grid[suriCoord.xCoord][suriCoord.yCoord].transform);
            suris[1].transform.parent = suris[0].transform;
            suris[1].transform.localRotation = Quaternion.identity;
            suris[0].transform.parent = grid[suriCoord.xCoord][suriCoord.yCoord].transform;
            mainScript.sManager.Play(mainScript.clickFXClip);
            suris[0].transform.DOLocalMove(Vector3.zero, suriMoveSpeed).SetEase(Ease.Linear).OnComplete(delegate () {
                CheckMove();
            });
        }
    }

    /// <summary>
    /// Decreases the row down to 0; otherwise it follows the same steps as moveLeft.
    /// </summary>
    public void moveUp()
    {
        if (suriIsMoving)
        {
            return;
        }

        if (suriCoord.xCoord > 0)
        {
            suriIsMoving = true;
            suriCoord.xCoord--;

            suris[1].transform.parent = null;
            suris[0].transform.LookAt2D(grid[suriCoord.xCoord][suriCoord.yCoord].transform);
            suris[1].transform.parent = suris[0].transform;
            suris[1].transform.localRotation = Quaternion.identity;
            suris[0].transform.parent = grid[suriCoord.xCoord][suriCoord.yCoord].transform;
            mainScript.sManager.Play(mainScript.clickFXClip);
            suris[0].transform.DOLocalMove(Vector3.zero, suriMoveSpeed).SetEase(Ease.Linear).OnComplete(delegate ()
            {
                CheckMove();
            });

        }
    }

    /// <summary>
    /// Increases the row up to grid.rows - 1; otherwise it follows the same steps as moveLeft.
    /// </summary>
    public void moveDown()
    {
        if (suriIsMoving)
        {
            return;
        }

        if (suriCoord.xCoord < grid.rows - 1)
        {
            suriIsMoving = true;
            suriCoord.xCoord++;

            suris[1].transform.parent = null;
            suris[0].transform.LookAt2D(grid[suriCoord.xCoord][suriCoord.yCoord].transform);
            suris[1].transform.parent = suris[0].transform;
            suris[1].transform.localRotation = Quaternion.identity;
            suris[0].transform.parent = grid[suriCoord.xCoord][suriCoord.yCoord].transform;
            mainScript.sManager.Play(mainScript.clickFXClip);
            suris[0].transform.DOLocalMove(Vector3.zero, suriMoveSpeed).SetEase(Ease.Linear).OnComplete(delegate ()
            {
                CheckMove();
            });

        }
    }

    /// <summary>
    /// Tween completion callback shared by all four moves; it only reopens moves and checks nothing
    /// about the new cell.
    /// </summary>
    void CheckMove()
    {
        suriIsMoving = false;
    }

    /// <summary>
    /// Completion path: it unsubscribes and sets isEnd so it runs once, and locks input. It spawns
    /// one effect at ends[1] and one at the end object itself; only the second effect's completion
    /// leads to LevelDone.
    /// </summary>
    void EndEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (isEnd)
        {
            return;
        }

        if (other.name.Contains("tup") || other.name.Contains("porc"))
        {
            isEnd = true;
            eventTarget.TriggerEntered -= EndEntered;
            canClick = false;

            Debug.Log("END REACHED");

            Instantiate(goodEffectPrefab, ends[1].transform.position, Quaternion.identity);
            mainScript.sManager.Play(mainScript.goodFXClip);

            Instantiate(goodEffectPrefab, eventTarget.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
        }
    }

    void GoodEffectDone(EduUtils.Events.ParticleSystemEvent target)
    {
        Debug.Log("CHANGE LEVEL");
        LevelDone();
    }

    /// <summary>
    /// The piece is hidden and input locked, and one life is taken. If no lives remain the game
    /// ends through die(0). Otherwise a bad effect plays at the obstacle, the obstacle is destroyed
    /// so it cannot be hit again, and BadEffectDone restores the piece.
    /// </summary>
    void ObstacleEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("tup") || other.name.Contains("porc"))
        {
            canClick = false;
            suris[0].SetActive(false);
            mainScript.sManager.Play(mainScript.badFXClip);
            if (mainScript.lifeHUD.decreaseLifes() == 0)
            {
                Debug.Log("END GAME BAD");
                mainScript.die(0);
            }
            else
            {
                Instantiate(badEffectPrefab, eventTarget.transform.position, Quaternion.identity).ParticleSystemDone += BadEffectDone;
                Destroy(eventTarget.gameObject);
            }
        }
    }

    /// <summary>
    /// Shared by wall and obstacle hits. It puts the piece back at the cell recorded in Start,
    /// zeroes its local position, shows it and reopens input.
    /// </summary>
    void BadEffectDone(ParticleSystemEvent target)
    {
        suriCoord.xCoord = originalStartPosX;
        suriCoord.yCoord = originalStartPosY;
        suris[0].transform.parent = grid[originalStartPosX][originalStartPosY].transform;
        suris[0].transform.localPosition = Vector3.zero;
        suris[0].SetActive(true);
        canClick = true;
    }

    /// <summary>
    /// Same penalty path as ObstacleEntered, except the wall is not destroyed and can be hit again.
    /// </summary>
    void WallEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("tup") || other.name.Contains("porc"))
        {
            canClick = false;
            suris[0].SetActive(false);
            mainScript.sManager.Play(mainScript.badFXClip);
            if (mainScript.lifeHUD.decreaseLifes() == 0)
            {
                Debug.Log("END GAME BAD");
                mainScript.die(0);
            }
            else
            {
                Instantiate(badEffectPrefab, eventTarget.transform.position, Quaternion.identity).ParticleSystemDone += BadEffectDone;
            }
        }
    }

    /// <summary>
    /// Removes the star and plays the good sound; input and movement are not interrupted.
    /// </summary>
    void StarEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("tup") || other.name.Contains("porc"))
        {
            Instantiate(goodEffectPrefab, eventTarget.transform.position, Quaternion.identity);
            mainScript.sManager.Play(mainScript.goodFXClip);
            Destroy(eventTarget.gameObject);
        }
    }

    /// <summary>
    /// Only opens input.
    /// </summary>
    void putQ()
    {
        canClick = true;
    }

    /// <summary>
    /// Raised only after the end effect finishes; with no subscriber nothing happens.
    /// </summary>
    void LevelDone()
    {
        if (DoubleTroubleLevelDone != null)
        {
            DoubleTroubleLevelDone();
        }
    }
}
