/*
 * Runs a block-fitting game: a random shape falls from above while its shadow follows the mouse
 * over a grid, and when the shape's collider reaches the shadow's trigger the shape is stamped
 * into the grid or costs a life. Start registers sounds and cell handlers, then putQ spawns a form
 * and shadow and starts the repeating FormMoveDown. ShadowColliderEntered settles each drop, and
 * DetectUsableForms decides whether any shape still fits. When none fits, GoodEffectDone ends the
 * game or slides the screens and calls StartNewLevel, which clears the grid and calls putQ again.
 * Cell child index 0 means free and 2 means filled.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Interface;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using System.Collections.Generic;

public class RooftopTetris : MainGameScript
{

    /// <summary>
    /// Its decreaseLifes return value is compared with 0 after each misfit to decide when the game
    /// is lost.
    /// </summary>
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;

    public AudioClip putFX;

    public ParticleSystemCleaner goodEffectPrefab, badEffectPrefab;
    public GameObject downButton;

    /// <summary>
    /// Number of levels the player must clear: each level ends when no shape fits anymore, and
    /// reaching this count ends the game with die(1).
    /// </summary>
    public int toAsk = 4;

    /// <summary>
    /// Two screens are swapped by index: the one at mainScreenIndex holds the grid, and the other
    /// waits at its initial position and slides in between levels.
    /// </summary>
    public Transform[] screens;
    public Transform screenToMoveTo;
    public Transform proggresBar;

    /// <summary>
    /// Passed to DOMoveX as the tween length, so it is a duration in seconds rather than a speed.
    /// </summary>
    public float screenMoveSpeed = 3;

    /// <summary>
    /// Parallel arrays indexed by form type 0 to 12: formPrefabs[k] is the falling piece and
    /// shadowPrefabs[k] its shadow, and k must match the shape cases in CanMove, DetectUsableForms
    /// and ActivateCellsOnGrid.
    /// </summary>
    public GameObject[] formPrefabs;
    public GameObject[] shadowPrefabs;

    public Transform gridTransform;
    /// <summary>
    /// Indexed grid[x][y], where x counts rows in grid and y counts cells within a row; cell
    /// objects must be named so that their second and third underscore-separated parts are those
    /// indices.
    /// </summary>
    public MultiDimensionalSpriteArray[] grid;

    public Color collisionColor;

    /// <summary>
    /// With the defaults the form drops 0.1 units every 0.1 seconds, 1 unit per second, until its
    /// collider reaches the shadow.
    /// </summary>
    public float formMovingDownSpeed = 0.1f, formMovingDownAmount = 0.1f, formSpawnY = 7;

    /// <summary>
    /// Gate for input and landing: true from putQ until a drop is settled, so mouse moves and
    /// further trigger hits are ignored during effects, level changes and game over.
    /// </summary>
    public bool canClick = false;

    public GameObject currentForm;
    public GameObject currentShadow;

    int secondaryScreenIndex = 1;

    int formTypeIndex = 0;

    /// <summary>
    /// Anchor cell of the shadow; ActivateCellsOnGrid stamps the shape relative to it, so it must
    /// always hold a position that passed CanMove.
    /// </summary>
    int lastGoodCellX, lastGoodCellY;

    /// <summary>
    /// Form types that can still fit somewhere on the grid; putQ draws from it, so it must not be
    /// empty when putQ runs.
    /// </summary>
    List<int> possibleForms;

    int mainScreenIndex = 0;
    Vector3 secondaryScreenInitialPosition;

    /// <summary>
    /// Levels cleared so far, compared against toAsk in GoodEffectDone.
    /// </summary>
    int asked;

    float progressBarRemoveAmount;

    SoundManager sManager;
    SoundClip goodFXClip, badFXClip, putFXClip;

    void Start()
    {
        // Resets the sound manager before registering the three effect clips, which are later
        // played by handle.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        putFXClip = sManager.addSound(putFX, "SFX");

        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].elements.Length; j++)
            {
                // Every cell raises GridCellMouseEvent, which is how the shadow tracks the pointer
                // across the grid.
                grid[i][j].gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += GridCellMouseEvent;
            }
        }

        // Saved so StartNewLevel can return whichever screen has just left back to this waiting
        // spot.
        secondaryScreenInitialPosition = screens[secondaryScreenIndex].position;

        // For example, toAsk = 4 gives 0.25, so four cleared levels shrink the bar from 1 to 0.
        progressBarRemoveAmount = 1f / toAsk;

        // Turns on mouse move capture for the cells' SequenceMouseEvent handlers; only ENTER
        // events are used here.
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        // Every shape is allowed on the empty first level.
        possibleForms = new List<int>();
        for (int i = 0; i < formPrefabs.Length; i++)
        {
            possibleForms.Add(i);
        }
        putQ();
    }

    void GridCellMouseEvent(ObjectSequence target, EduUtils.Events.MouseEventType type)
    {
        // Ignores pointer movement while no form is active.
        if (type == EduUtils.Events.MouseEventType.ENTER&&canClick)
        {
            // A name such as "a_2_5" gives gridX 2 and gridY 5; int.Parse throws if those parts
            // are not integers.
            string[] names = target.name.Split('_');
            int gridX = int.Parse(names[1]);
            int gridY = int.Parse(names[2]);
            // Cells where the shape would stick out of the grid are skipped, so the shadow stays
            // on the last valid cell.
            if (CanMove(gridX, gridY)) {
                lastGoodCellX = gridX;
                lastGoodCellY = gridY;
                currentShadow.transform.position = target.transform.position;
                // Only the x of the falling form follows the shadow; its current height is kept so
                // the fall continues.
                currentForm.transform.position = new Vector3(currentShadow.transform.position.x, currentForm.transform.position.y, 0);
                ColorizeCollisionedCells(lastGoodCellX, lastGoodCellY);
            }
         }
    }

    /// <summary>
    /// Tints each shadow sprite with collisionColor when the grid cell under it is already filled,
    /// otherwise white; ShadowColliderEntered later reads these colors to decide whether the drop
    /// fits.
    /// </summary>
    void ColorizeCollisionedCells(int gridX, int gridY)
    {
        foreach (Transform spritesChild in currentShadow.transform)
        {
            GameObject target = spritesChild.gameObject;
            SpriteRenderer sr = target.GetComponent<SpriteRenderer>();
            SpriteController sc = target.GetComponent<SpriteController>();
            // SpriteController offsets give each sprite's cell relative to the anchor; CanMove
            // must already have kept these indices inside the grid.
            if (grid[gridX + sc.distanceFromMainspriteX][gridY + sc.distanceFromMainspriteY].CurrentChildIndex == 2)
            {
                sr.color = collisionColor;
            }
            else
            {
                sr.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Rejects anchors where the shape for formTypeIndex would reach past an edge. For example,
    /// form 0 covers the anchor and the cell one row below, so the last row is refused; form 9
    /// reaches one row up and one cell left and right, so row 0 and both end columns are refused.
    /// The row limit uses grid.Length and the column limit uses row 0's length for every row.
    /// </summary>
    bool CanMove(int targetRow, int targetCol)
    {
        int lastRow = grid.Length - 1;
        int lastCol = grid[0].Length - 1;
        switch (formTypeIndex)
        {
            case 0:
                if (targetRow == lastRow)
                {
                    return false;
                }
                break;
            case 1:
                if (targetCol == lastCol)
                {
                    return false;
                }
                break;
            case 2:
                if (targetRow == 0 || targetRow == lastRow)
                {
                    return false;
                }
                break;
            case 3:
                if (targetCol == 0 || targetCol == lastCol)
                {
                    return false;
                }
                break;
            case 4:
                if (targetRow == 0 || targetCol == lastCol)
                {
                    return false;
                }
                break;
            case 5:
                if (targetRow == lastRow || targetCol == lastCol)
                {
                    return false;
                }
                break;
            case 6:
                if (targetRow == lastRow || targetCol == 0)
                {
                    return false;
                }
                break;
            case 7:
                if (targetRow == 0 || targetCol == 0)
                {
                    return false;
                }
                break;
            case 8:
                if (targetRow == lastRow || targetCol == lastCol)
                {
                    return false;
                }
                break;
            case 9:
                if (targetRow == 0 || targetCol == 0 || targetCol == lastCol)
                {
                    return false;
                }
                break;
            case 10:
                if (targetRow == 0 || targetRow == lastRow || targetCol == lastCol)
                {
                    return false;
                }
                break;
            case 11:
                if (targetRow == lastRow || targetCol == 0 || targetCol == lastCol)
                {
                    return false;
                }
                break;
            case 12:
                if (targetRow == 0 || targetRow == lastRow || targetCol == 0)
                {
                    return false;
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// Spawns the next form above the grid and its shadow on cell [3][4], so the grid needs at
    /// least 4 rows and 5 cells per row. The anchor is set to the same cell so a drop with no mouse
    /// movement still stamps a consistent position.
    /// </summary>
    void putQ()
    {
        formTypeIndex = possibleForms[Random.Range(0, possibleForms.Count)];

        currentForm = Instantiate(formPrefabs[formTypeIndex], new Vector3(0, formSpawnY, 0), Quaternion.identity);
        currentShadow = Instantiate(shadowPrefabs[formTypeIndex], grid[3][4].transform.position, Quaternion.identity);
        lastGoodCellX = 3;
        lastGoodCellY = 4;
        ColorizeCollisionedCells(lastGoodCellX, lastGoodCellY);

        currentShadow.GetComponent<ShadowController>().currentForm = currentForm.transform;

        currentShadow.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ShadowColliderEntered;

        // FormMoveDown repeats every formMovingDownSpeed seconds until CancelInvoke in
        // ShadowColliderEntered stops it.
        InvokeRepeating("FormMoveDown", formMovingDownSpeed, formMovingDownSpeed);
        canClick = true;
    }

    /// <summary>
    /// Settles one drop when a collider tagged "form" enters the shadow trigger: the drop fits when
    /// every shadow sprite is still white.
    /// </summary>
    void ShadowColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (canClick)
        {
            if (other.tag != "form")
            {
                return;
            }
            canClick = false;
            // Stopping the fall and unsubscribing first means the shadow, destroyed just below,
            // cannot trigger this handler again.
            CancelInvoke();

            eventTarget.TriggerEntered -= ShadowColliderEntered;



            bool canMove = true;
            foreach (Transform spritesChild in currentShadow.transform)
            {
                if (spritesChild.gameObject.GetComponent<SpriteRenderer>().color != Color.white)
                {
                    canMove = false;
                    break;
                }
            }

            if (canMove)
            {
                ActivateCellsOnGrid();
                Destroy(currentForm);
                Destroy(currentShadow);
                currentForm = null;
                sManager.Play(putFXClip);
                // Recomputed only after a successful drop; after a misfit the previous, non-empty
                // list is kept for the next putQ.
                DetectUsableForms();
                // No shape fits anywhere, which can happen with free cells left over, since every
                // shape covers at least two cells.
                if (possibleForms.Count == 0)
                {
                    Debug.Log("LEVEL DONE, CHANGE LEVEL");
                    asked++;

                    // Clamped at zero so rounding over toAsk steps cannot make the scale negative.
                    float scaleY = proggresBar.localScale.y - progressBarRemoveAmount;
                    if (scaleY < 0)
                    {
                        scaleY = 0;
                    }
                    proggresBar.localScale = new Vector3(1, scaleY, 1);

                    // The outer loop condition ends the scan once the inner loop has found a free
                    // cell.
                    bool isAllFull = true;
                    for (int i = 0; i < grid.Length&&isAllFull; i++)
                    {
                        for (int j = 0; j < grid[i].elements.Length; j++)
                        {
                            if(grid[i][j].CurrentChildIndex==0)
                            {
                                isAllFull = false;
                                break;
                            }
                        }
                    }
                    if (isAllFull)
                    {
                        // Extra bursts at random screen positions reward a completely filled grid.
                        for (int i = 0; i < 10; i++)
                        {
                            Instantiate(goodEffectPrefab, new Vector3(Random.Range(-7, 6.6f), Random.Range(-3.3f, 3), 0), Quaternion.identity);
                        }
                    }
                    sManager.Play(goodFXClip);

                    // The level change waits for this effect to finish; returning here skips putQ
                    // so no new form falls meanwhile.
                    Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
                    return;
                }
            }
            else
            {
                Destroy(currentForm);
                Destroy(currentShadow);
                currentForm = null;
                Debug.Log("FORM DOESN'T FIT");
                
                sManager.Play(badFXClip);
                // The grid is left unchanged by a misfit; only a life is lost.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                    return;
                }
            }

            putQ();

        }
    }

    /// <summary>
    /// Runs after the level-complete effect. Both screens tween over screenMoveSpeed seconds: the
    /// waiting one moves to the main screen's x and the main one moves to screenToMoveTo.
    /// StartNewLevel hangs on the main tween only.
    /// </summary>
    void GoodEffectDone(ParticleSystemEvent target)
    {
        if(asked>=toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
            return;
        }
        screens[secondaryScreenIndex].DOMoveX(screens[mainScreenIndex].position.x,screenMoveSpeed).SetEase(Ease.InOutQuad);
        screens[mainScreenIndex].DOMoveX(screenToMoveTo.position.x, screenMoveSpeed).SetEase(Ease.InOutQuad).OnComplete(StartNewLevel);
    }

    /// <summary>
    /// Clears every cell, then swaps screen roles and moves the grid onto the new main screen so it
    /// appears on the screen that just slid in.
    /// </summary>
    void StartNewLevel()
    {

        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].elements.Length; j++)
            {
                if (grid[i][j].CurrentChildIndex != 0)
                {
                    grid[i][j].setCurrentChildIndex(0);
                }
            }
        }

        int temp = mainScreenIndex;
        mainScreenIndex = secondaryScreenIndex;
        secondaryScreenIndex = temp;

        gridTransform.parent = screens[mainScreenIndex];
        gridTransform.localPosition = Vector3.zero;

        // The screen that just left jumps back to the waiting spot, ready for the next swap.
        screens[secondaryScreenIndex].position = secondaryScreenInitialPosition;

        possibleForms = new List<int>();
        for (int i = 0; i < formPrefabs.Length; i++)
        {
            possibleForms.Add(i);
        }
        putQ();
    }

    /// <summary>
    /// Tries every free cell as an anchor for each of the 13 shapes, using the same offsets as
    /// ActivateCellsOnGrid, and adds a form type once when all its other cells are in the grid and
    /// free. For example, a free cell at [i][j] with [i+1][j] also free enables form 0.
    /// </summary>
    void DetectUsableForms()
    {
        possibleForms = new List<int>();
        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].elements.Length; j++)
            {
                if (grid[i][j].CurrentChildIndex == 0)
                {
                    if (!possibleForms.Contains(0) && i < grid.Length - 1)
                    {
                        if (grid[i + 1][j].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(0);
                        }
                    }
                    if (!possibleForms.Contains(1) && j < grid[i].elements.Length - 1)
                    {
                        if (grid[i][j + 1].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(1);
                        }
                    }
                    if (!possibleForms.Contains(2) && i > 0 && i < grid.Length - 1)
                    {
                        if (grid[i - 1][j].CurrentChildIndex == 0 && grid[i + 1][j].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(2);
                        }
                    }
                    if (!possibleForms.Contains(3) && j > 0 && j < grid[i].elements.Length - 1)
                    {
                        if (grid[i][j - 1].CurrentChildIndex == 0 && grid[i][j + 1].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(3);
                        }
                    }
                    if (!possibleForms.Contains(4) && i > 0 && j < grid[i].elements.Length - 1)
                    {
                        if (grid[i - 1][j].CurrentChildIndex == 0 && grid[i][j + 1].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(4);
                        }
                    }
                    if (!possibleForms.Contains(5) && i < grid.Length - 1 && j < grid[i].elements.Length - 1)
                    {
                        if (grid[i + 1][j].CurrentChildIndex == 0 && grid[i][j + 1].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(5);
                        }
                    }
                    if (!possibleForms.Contains(6) && i < grid.Length - 1 && j > 0)
                    {
                        if (grid[i][j - 1].CurrentChildIndex == 0 && grid[i + 1][j].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(6);
                        }
                    }
                    if (!possibleForms.Contains(7) && i > 0 && j > 0)
                    {
                        if (grid[i - 1][j].CurrentChildIndex == 0 && grid[i][j - 1].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(7);
                        }
                    }
                    if (!possibleForms.Contains(8) && i < grid.Length - 1 && j < grid[i].elements.Length - 1)
                    {
                        if (grid[i + 1][j].CurrentChildIndex == 0 && grid[i][j + 1].CurrentChildIndex == 0 && grid[i + 1][j + 1].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(8);
                        }
                    }
                    if (!possibleForms.Contains(9) && i > 0 && j > 0 && j < grid[i].elements.Length - 1)
                    {
                        if (grid[i - 1][j].CurrentChildIndex == 0 && grid[i][j - 1].CurrentChildIndex == 0 && grid[i][j + 1].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(9);
                        }
                    }
                    if (!possibleForms.Contains(10) && i > 0 && i < grid.Length - 1 && j < grid[i].elements.Length - 1)
                    {
                        if (grid[i - 1][j].CurrentChildIndex == 0 && grid[i + 1][j].CurrentChildIndex == 0 && grid[i][j + 1].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(10);
                        }
                    }
                    if (!possibleForms.Contains(11) && i < grid.Length - 1 && j > 0 && j < grid[i].elements.Length - 1)
                    {
                        if (grid[i + 1][j].CurrentChildIndex == 0 && grid[i][j - 1].CurrentChildIndex == 0 && grid[i][j + 1].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(11);
                        }
                    }
                    if (!possibleForms.Contains(12) && i > 0 && i < grid.Length - 1 && j > 0)
                    {
                        if (grid[i - 1][j].CurrentChildIndex == 0 && grid[i + 1][j].CurrentChildIndex == 0 && grid[i][j - 1].CurrentChildIndex == 0)
                        {
                            possibleForms.Add(12);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks the cells of the current shape as filled around the anchor. Each guard leaves the grid
    /// unchanged when a cell would fall outside, which CanMove normally prevents.
    /// </summary>
    void ActivateCellsOnGrid()
    {
        switch (formTypeIndex)
        {
            case 0:
                if (lastGoodCellX + 1 >= grid.Length)
                {
                    break;
                }
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX + 1][lastGoodCellY].setCurrentChildIndex(2);
                break;
            case 1:
                if (lastGoodCellY + 1 >= grid[lastGoodCellX].Length)
                {
                    break;
                }
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY + 1].setCurrentChildIndex(2);
                break;
            case 2:
                if (lastGoodCellX - 1 < 0)
                {
                    break;
                }
                if (lastGoodCellX + 1 >= grid.Length)
                {
                    break;
                }
                grid[lastGoodCellX - 1][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX + 1][lastGoodCellY].setCurrentChildIndex(2);
                break;
            case 3:
                if (lastGoodCellY - 1 < 0)
                {
                    break;
                }
                if (lastGoodCellY + 1 >= grid[lastGoodCellX].Length)
                {
                    break;
                }
                grid[lastGoodCellX][lastGoodCellY - 1].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY + 1].setCurrentChildIndex(2);
                break;
            case 4:
                if (lastGoodCellX - 1 < 0)
                {
                    break;
                }
                if (lastGoodCellY + 1 >= grid[lastGoodCellX].Length)
                {
                    break;
                }
                grid[lastGoodCellX - 1][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY + 1].setCurrentChildIndex(2);
                break;
            case 5:
                if (lastGoodCellX + 1 >= grid.Length)
                {
                    break;
                }
                if (lastGoodCellY + 1 >= grid[lastGoodCellX].Length)
                {
                    break;
                }
                grid[lastGoodCellX][lastGoodCellY + 1].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX + 1][lastGoodCellY].setCurrentChildIndex(2);
                break;
            case 6:
                if (lastGoodCellX + 1 >= grid.Length)
                {
                    break;
                }
                if (lastGoodCellY - 1 < 0)
                {
                    break;
                }
                grid[lastGoodCellX][lastGoodCellY - 1].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX + 1][lastGoodCellY].setCurrentChildIndex(2);
                break;
            case 7:
                if (lastGoodCellX - 1 < 0)
                {
                    break;
                }
                if (lastGoodCellY - 1 < 0)
                {
                    break;
                }
                grid[lastGoodCellX - 1][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY - 1].setCurrentChildIndex(2);
                break;
            case 8:
                if (lastGoodCellX + 1 >= grid.Length)
                {
                    break;
                }
                if (lastGoodCellY + 1 >= grid[lastGoodCellX].Length)
                {
                    break;
                }
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY + 1].setCurrentChildIndex(2);
                grid[lastGoodCellX + 1][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX + 1][lastGoodCellY + 1].setCurrentChildIndex(2);
                break;
            case 9:
                if (lastGoodCellX - 1 < 0)
                {
                    break;
                }
                if (lastGoodCellY - 1 < 0)
                {
                    break;
                }
                if (lastGoodCellY + 1 >= grid[lastGoodCellX].Length)
                {
                    break;
                }
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY - 1].setCurrentChildIndex(2);
                grid[lastGoodCellX - 1][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY + 1].setCurrentChildIndex(2);
                break;
            case 10:
                if (lastGoodCellX - 1 < 0)
                {
                    break;
                }
                if (lastGoodCellX + 1 >= grid.Length)
                {
                    break;
                }
                if (lastGoodCellY + 1 >= grid[lastGoodCellX].Length)
                {
                    break;
                }
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX - 1][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY + 1].setCurrentChildIndex(2);
                grid[lastGoodCellX + 1][lastGoodCellY].setCurrentChildIndex(2);
                break;
            case 11:
                if (lastGoodCellX + 1 >= grid.Length)
                {
                    break;
                }
                if (lastGoodCellY - 1 < 0)
                {
                    break;
                }
                if (lastGoodCellY + 1 >= grid[lastGoodCellX].Length)
                {
                    break;
                }
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY - 1].setCurrentChildIndex(2);
                grid[lastGoodCellX + 1][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY + 1].setCurrentChildIndex(2);
                break;
            case 12:
                if (lastGoodCellX - 1 < 0)
                {
                    break;
                }
                if (lastGoodCellX + 1 >= grid.Length)
                {
                    break;
                }
                if (lastGoodCellY - 1 < 0)
                {
                    break;
                }
                grid[lastGoodCellX][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX - 1][lastGoodCellY].setCurrentChildIndex(2);
                grid[lastGoodCellX][lastGoodCellY - 1].setCurrentChildIndex(2);
                grid[lastGoodCellX + 1][lastGoodCellY].setCurrentChildIndex(2);
                break;
        }
    }

    /// <summary>
    /// Moves the form straight down; x changes only through GridCellMouseEvent and
    /// ShadowController.
    /// </summary>
    void FormMoveDown()
    {
        currentForm.transform.position = new Vector3(currentForm.transform.position.x, currentForm.transform.position.y - formMovingDownAmount, 0);
    }
}
