/*
 * Runs a round-based sum quiz. Each round lights a random number of top and left buttons, shows
 * both counts as digits, writes their sum on one random meteor and decoy numbers on the others,
 * and sends all meteors flying and growing toward their targets. DoStart sets up a round.
 * ClickedMeteor and MeteoritTriggerCollision end it, by a correct shot or by the correct meteor
 * reaching an EndBarrier; a wrong shot only costs a life. Both ending paths fade WhiteBg in, reset
 * buttons and meteors, then fade out and call DoStart again, while canClick blocks clicks in
 * between.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

public class CosmosAvoidMeteorit : MainGameScript
{
    public LifeHUD lifeHUD;

    /// <summary>
    /// Raw clips; Start registers them with the sound manager, and only the returned SoundClip
    /// handles are played.
    /// </summary>
    public AudioClip goodFX;
    public AudioClip badFX;

    public ObjectSequence[] topButtons;
    public ObjectSequence[] leftButtons;

    public ObjectSequence[] leftNumber;

    public GameObject ShootGun;
    public GameObject LaserEffect;
    public GameObject WhiteBg;
    public GameObject poofEffect;

    public Transform spawnPosition;
    public Transform[] goPositions;
    /// <summary>
    /// Chooses goodMeteorIndex, the meteor that carries the correct sum each round.
    /// </summary>
    private Randomizer goodMeteorRandom;
    public GameObject[] meteoriti;
    /// <summary>
    /// Captured once in Start; every round reset moves the meteors back to these positions.
    /// </summary>
    private Vector3[] meteorInitialPosition;

    public ObjectSequence rightNumber;

    private Randomizer LeftBrightButtonsRandom;
    private Randomizer TopBrightButtonsRandom;
    /// <summary>
    /// These counts light the buttons in DoStart and tell the round-end code which buttons to
    /// switch back off.
    /// </summary>
    private int maxTopButtonBright;
    private int maxLeftButtonBright;
    /// <summary>
    /// Index into meteoriti of the correct meteor, read by the click, collision, poof and
    /// digit-writing code.
    /// </summary>
    private int goodMeteorIndex;
    private int badMeteorIndex;

    /// <summary>
    /// Count of correct answers; the game is won once it reaches toAsk.
    /// </summary>
    [ReadOnly]
    public int Asked = 0;
    [ReadOnly]
    public int toAsk = 6;

    /// <summary>
    /// Set on each click and read by bulletShoot on every shot, so the coroutine aims at whichever
    /// meteor was clicked last.
    /// </summary>
    private int targetIndex;
    /// <summary>
    /// False while a round is ending or the game is over, so meteor clicks are ignored.
    /// </summary>
    private bool canClick = true;
    [HideInInspector]
    public int suma = 0;

    public EduUtils.Sound.SoundManager sManager;

    public EduUtils.Sound.SoundClip goodFXClip;
    public EduUtils.Sound.SoundClip badFXClip;

    private void Start()
    {
        // The sound manager is reset before this scene's clips are registered under "SFX".
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        LeftBrightButtonsRandom = new Randomizer(1, leftButtons.Length, true);
        TopBrightButtonsRandom = new Randomizer(10, topButtons.Length, true);
        goodMeteorRandom = new Randomizer(0, 2, true);
        // Positions must be stored before DoStart sends the meteors moving.
        meteorInitialPosition = new Vector3[meteoriti.Length];
        for (int i = 0; i < meteoriti.Length; i++)
        {
            meteorInitialPosition[i] = meteoriti[i].transform.position;
            // Each meteor reports its own clicks and trigger contacts, so one pair of handlers
            // serves all meteors and tells them apart by the GameObject passed in.
            meteoriti[i].GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedMeteor;
            meteoriti[i].GetOrAddComponent<ColliderEventSystem>().TriggerEntered += MeteoritTriggerCollision;
        }
        DoStart();
    }

    private void MeteoritTriggerCollision(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Only the correct meteor touching a collider whose name contains "EndBarrier" counts as a
        // miss; decoys may pass freely.
        if (other.name.Contains("EndBarrier") && eventTarget.gameObject == meteoriti[goodMeteorIndex])
        {
            Instantiate(poofEffect, meteoriti[goodMeteorIndex].transform.position, Quaternion.identity);
            meteoriti[goodMeteorIndex].SetActive(false);
            sManager.Play(badFXClip);
            // decreaseLifes returns the remaining lives; at zero the game ends and no new round is
            // started.
            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                die(0);
            }
            else
            {
                // After a 1 s delay the white overlay fades in over 0.5 s, and the reset runs only
                // once it is opaque, hiding the jump of buttons and meteors.
                WhiteBg.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
                {
                    for (int i = maxTopButtonBright - 1; i >= 0; i--)
                    {
                        topButtons[i].setCurrentChildIndex(0);
                    }
                    for (int i = 0; i < maxLeftButtonBright; i++)
                    {
                        leftButtons[i].setCurrentChildIndex(0);
                    }
                    for (int i = 0; i < meteoriti.Length; i++)
                    {
                        meteoriti[i].transform.position = meteorInitialPosition[i];
                        // Killing the move and scale tweens stops the old flight from dragging the
                        // meteor away from its reset position.
                        meteoriti[i].transform.DOKill();
                        meteoriti[i].SetActive(true);
                    }
                    // The fade-out also waits 1 s; DoStart begins the next round only after it
                    // completes.
                    WhiteBg.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
                    {
                        DoStart();
                    });
                    for (int i = 0; i < meteoriti.Length; i++)
                    {
                        // A zero-duration scale hides every meteor, so spawnMeteorit grows it
                        // again from nothing.
                        meteoriti[i].transform.DOScale(0, 0).SetEase(Ease.Linear);
                    }
                });
            }
        }
    }

    private void ClickedMeteor(GameObject target, MouseEventType type)
    {
        // Acts on mouse release only, and only while a round is live.
        if (type == MouseEventType.MouseUp && canClick == true)
        {
            targetIndex = System.Array.IndexOf(meteoriti, target);

            // Lasers are fired for right and wrong clicks alike.
            StartCoroutine(bulletShoot());

            if (targetIndex == goodMeteorIndex)
            {
                // Clicks lock at once so further clicks cannot cost lives or count twice while the
                // round winds down.
                canClick = false;
                Debug.Log("Good Click");
                // With its collider off, the hit meteor cannot reach an EndBarrier and lose a life
                // during the 0.5 s before poofGoodMeteorit hides it.
                meteoriti[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
                sManager.Play(goodFXClip);
                StartCoroutine(poofGoodMeteorit());
                // Counted before the fade so the check inside OnComplete sees this answer.
                Asked++;

                WhiteBg.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
                {
                    for (int i = maxTopButtonBright - 1; i >= 0; i--)
                    {
                        topButtons[i].setCurrentChildIndex(0);
                    }
                    for (int i = 0; i < maxLeftButtonBright; i++)
                    {
                        leftButtons[i].setCurrentChildIndex(0);
                    }
                    for (int i = 0; i < meteoriti.Length; i++)
                    {
                        meteoriti[i].transform.position = meteorInitialPosition[i];
                        meteoriti[i].transform.DOKill();
                        meteoriti[i].SetActive(true);
                    }
                    // Example: with toAsk 6, the sixth correct click calls die(1) here instead of
                    // fading back out, so no further round starts.
                    if (Asked >= toAsk)
                    {
                        Debug.Log("END GAME GOOD");
                        die(1);
                        canClick = false;
                    }
                    else
                    {
                        WhiteBg.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
                        {
                            DoStart();

                        });
                    }
                    for (int i = 0; i < meteoriti.Length; i++)
                    {
                        meteoriti[i].transform.DOScale(0, 0).SetEase(Ease.Linear);
                    }
                });
            }
            else
            {
                Debug.Log("Bad Click");
                // The wrong meteor's collider stays off until the next DoStart, while the round
                // goes on and the correct meteor can still be picked.
                meteoriti[targetIndex].GetComponent<CircleCollider2D>().enabled = false;
                sManager.Play(badFXClip);

                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                }
            }
        }
    }

    /// <summary>
    /// Example: 3 left and 12 top lit gives suma 15. rightNumber is set to child 3, leftNumber gets
    /// 1 and 2, the correct meteor shows 1 and 5, and BadNumbers puts values from 11 to 19 other
    /// than 15 on the rest.
    /// </summary>
    public void DoStart()
    {
        maxLeftButtonBright = LeftBrightButtonsRandom.getRandom(false);
        maxTopButtonBright = TopBrightButtonsRandom.getRandom(false);

        goodMeteorIndex = goodMeteorRandom.getRandom(false);

        suma = maxTopButtonBright + maxLeftButtonBright;

        // Child index 1 is the lit look; the round-end code sets 0 to switch the buttons back.
        for (int i = 0; i < maxLeftButtonBright; i++)
        {
            leftButtons[i].setCurrentChildIndex(1);
        }

        rightNumber.setCurrentChildIndex(maxLeftButtonBright);

        for (int i = 0; i < maxTopButtonBright; i++)
        {
            topButtons[i].setCurrentChildIndex(1);
        }
        // Re-enables colliders turned off by clicks in the previous round.
        for (int i = 0; i < meteoriti.Length; i++)
        {
            meteoriti[i].GetComponent<CircleCollider2D>().enabled = true;
        }
        GetLeftNumbersIndex();
        // The coroutine sends the first meteor at once and each other one 0.5 s after the
        // previous; the digit writing below does not depend on it.
        StartCoroutine(spawnMeteorit());
        GetMeteorNumbersIndex();
        BadNumbers();
        // Clicks open only once all numbers are in place.
        canClick = true;
    }

    /// <summary>
    /// The 0.5 s wait lets the lasers land first: the third, fired 0.1 s after the first, arrives
    /// 0.4 s later.
    /// </summary>
    private System.Collections.IEnumerator poofGoodMeteorit()
    {
        yield return new WaitForSeconds(0.5f);

        Instantiate(poofEffect, meteoriti[goodMeteorIndex].transform.position, Quaternion.identity);
        meteoriti[goodMeteorIndex].SetActive(false);
    }

    /// <summary>
    /// Fires three lasers (i = 0, 1, 2) 0.05 s apart; each flies 0.4 s to where the target stood
    /// when it was fired and is then destroyed.
    /// </summary>
    private System.Collections.IEnumerator bulletShoot()
    {
        int i = 0;

        while (i <= 2)
        {
            GameObject bullet = Instantiate(LaserEffect, ShootGun.transform.position, Quaternion.identity);
            bullet.transform.DOMove(meteoriti[targetIndex].transform.position, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Destroy(bullet);
            });
            yield return new WaitForSeconds(0.05f);
            i++;
        }
    }

    /// <summary>
    /// Rejection sampling picks each unused index once, so every meteor starts exactly one move.
    /// Each one travels to the goPositions entry with its own index over 18 s while growing to 1.5
    /// over 12 s; goPositions needs at least as many entries as meteoriti.
    /// </summary>
    private System.Collections.IEnumerator spawnMeteorit()
    {
        int randomGoPosition = 0;
        System.Collections.Generic.List<int> usedIndex = new System.Collections.Generic.List<int>();
        for (int i = 0; i < meteoriti.Length; i++)
        {
            do
            {
                randomGoPosition = Random.Range(0, meteoriti.Length);
            } while (usedIndex.Contains(randomGoPosition));
            usedIndex.Add(randomGoPosition);
            meteoriti[randomGoPosition].transform.DOMove(goPositions[randomGoPosition].position, 18).SetEase(Ease.Linear);
            meteoriti[randomGoPosition].transform.DOScale(1.5f, 12).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Writes the top count digit by digit: for 12, leftNumber[0] gets child 1 and leftNumber[1]
    /// gets child 2. A one-digit count updates only leftNumber[0].
    /// </summary>
    public int GetLeftNumbersIndex()
    {
        string n = maxTopButtonBright.ToString();
        char[] c = n.ToCharArray();

        for (int i = 0; i < n.Length; i++)
        {
            int digit = int.Parse(c[i].ToString());
            leftNumber[i].setCurrentChildIndex(digit);
        }
        return maxTopButtonBright;
    }

    public int GetMeteorNumbersIndex()
    {
        // Digit positions map to the correct meteor's ObjectSequence children in hierarchy order,
        // so 15 sets the first to 1 and the second to 5.
        string n = suma.ToString();
        char[] c = n.ToCharArray();

        for (int i = 0; i < n.Length; i++)
        {
            int digit = int.Parse(c[i].ToString());
            meteoriti[goodMeteorIndex].GetComponentsInChildren<ObjectSequence>()[i].setCurrentChildIndex(digit);
        }
        return suma;
    }

    /// <summary>
    /// Gives every other meteor a decoy: 11 to 19 when the sum lies strictly between 10 and 20,
    /// otherwise 21 to 29, since Random.Range excludes its upper bound. A decoy never equals suma
    /// or the decoy just before it, but only that single previous value is excluded. Returns the
    /// last decoy.
    /// </summary>
    public int BadNumbers()
    {
        int lastIndex = 0;
        for (int i = 0; i < meteoriti.Length; i++)
        {
            if (i != goodMeteorIndex)
            {
                if (suma > 10 && suma < 20)
                {
                    do
                    {
                        badMeteorIndex = Random.Range(11, 20);
                    } while (badMeteorIndex == suma || badMeteorIndex == lastIndex);
                    lastIndex = badMeteorIndex;
                }
                else
                {
                    do
                    {
                        badMeteorIndex = Random.Range(21, 30);
                    } while (badMeteorIndex == suma || badMeteorIndex == lastIndex);
                    lastIndex = badMeteorIndex;
                }
                string n = badMeteorIndex.ToString();
                char[] c = n.ToCharArray();

                for (int j = 0; j < n.Length; j++)
                {
                    int digit = int.Parse(c[j].ToString());
                    meteoriti[i].GetComponentsInChildren<ObjectSequence>()[j].setCurrentChildIndex(digit);
                }
            }
        }
        return badMeteorIndex;
    }
}
