/*
 * Keeps a spaceship inside a fixed screen rectangle and lets the player restart it. Each frame,
 * leaving the rectangle costs a life through the ship's level; when lives remain, a white flash
 * covers the ship while its movement flags, rotation, position and arrows are reset. The reload
 * button runs the same reset with a slower flash and no life cost.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using EduUtils.Interface;
using EduUtils.Events;

public class FindTheWay : MonoBehaviour
{
    public GameObject reloadButton;
    public GameObject spaceShip;
    public GameObject whiteBg;
    public GameObject arrow;

    private Vector3 ShipInitialPosition;
    public SpaceShipController ship;
    private Vector3 arrowInitialPosition;
    /// <summary>
    /// Set while a reset is in progress or after the game is lost, so the bounds check cannot take
    /// several lives for one exit.
    /// </summary>
    private bool isPaused;

    void Start()
    {
        reloadButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReloadGame;
        ShipInitialPosition = spaceShip.transform.position;

        whiteBg.GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);
        arrowInitialPosition = arrow.transform.position;
    }

    void Update()
    {
        if (isPaused)
        {
            return;
        }
        float topLimit = 6.5f;
        float bottomLimit = -6.5f;
        float rightLimit = 10.5f;
        float leftLimit = -10.5f;
        // The ship is out when it goes past 6.5 units vertically or 10.5 units horizontally from
        // the origin.
        if (spaceShip.transform.position.y < bottomLimit || spaceShip.transform.position.y > topLimit ||
            spaceShip.transform.position.x < leftLimit ||  spaceShip.transform.position.x > rightLimit)
        {
            isPaused = true;
            ship.level.sManager.Play(ship.level.badFXClip);
            if (ship.level.lifeHUD.decreaseLifes() == 0)
            {
                Debug.Log("END GAME BAD");
                ship.level.die(LevelResult.LOSE);
            }
            else
            {
                // The flash fades in over 0.2 seconds, and the movement flags and rotation reset
                // at full white.
                whiteBg.GetComponent<SpriteRenderer>().DOFade(1, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                ship.IsMoving = false;
                ship.canPress = true;
                ship.up = true;
                ship.down = true;
                ship.left = true;
                ship.right = true;
                spaceShip.transform.rotation = Quaternion.identity;
            });
                // The fade-out starts after the fade-in has finished; position and arrows reset at
                // its end, and only then does the bounds check resume.
                whiteBg.GetComponent<SpriteRenderer>().DOFade(0, 0.2f).SetEase(Ease.Linear).SetDelay(0.2f).OnComplete(() =>
                {
                    spaceShip.transform.position = ShipInitialPosition;
                    arrow.transform.position = arrowInitialPosition;

                    for (int i = 0; i < ship.shipArrow.Length; i++)
                    {
                        ship.shipArrow[i].SetActive(true);
                    }

                    isPaused = false;
                });
            }
        }
    }

    private void ReloadGame(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.OnClick)
        {
            // The reset happens at full white after 0.5 seconds, and the fade-out starts 0.1
            // seconds later because of its 0.6 second delay.
            whiteBg.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                isPaused = false;
                ship.IsMoving = false;
                ship.canPress = true;
                ship.up = true;
                ship.down = true;
                ship.left = true;
                ship.right = true;
                spaceShip.transform.position = ShipInitialPosition;
                spaceShip.transform.rotation = Quaternion.identity;
                arrow.transform.position = arrowInitialPosition;

                for (int i = 0; i < ship.shipArrow.Length; i++)
                {
                    ship.shipArrow[i].SetActive(true);
                }
            });
            whiteBg.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetEase(Ease.Linear).SetDelay(0.6f);
        }
    }
}
