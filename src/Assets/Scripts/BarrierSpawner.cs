/*
 * Every delayTimer seconds, while spawn is true, picks a random side, spawns that side's barrier
 * prefab at that side's position, and starts the Animator on the opposite direction button. Each
 * spawn also starts a DisableButtons coroutine. The coroutine keeps a per-button count of spawns
 * that still need the animation, so overlapping spawns don't stop each other's animation early.
 * When isOpen is set, it then brightens the opposite button and later dims every button again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BarrierSpawner : MonoBehaviour
{
    public GameObject[] DirButtons;
    public GameObject[] barriers;
    public GameObject[] positions;
    /// <summary>
    /// Seconds between spawns; timer is reset to it in Start and after each spawn.
    /// </summary>
    public float delayTimer = 1.5f;
    private float timer;
    public bool isOpen = true;
    public bool spawn = true;
    public int spawnPosition;
    private int[] buttonAnimations = new int[2]; // spawns whose button still animates, by button

    // Start is called before the first frame update

    void Start()
    {
        timer = delayTimer;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0f && spawn)
        {
            spawnPosition = Random.Range(0, 2); // 0 = left && 1 = right spawn
            if (spawnPosition == 0)
            {
                DirButtons[1].GetComponent<Animator>().enabled = true;
                StartCoroutine(DisableButtons(spawnPosition));
            }
            else
            {
                DirButtons[0].GetComponent<Animator>().enabled = true;
                StartCoroutine(DisableButtons(spawnPosition));
            }
            // barriers and positions are indexed by the same side value, so each needs at least
            // two entries.
            Instantiate<GameObject>(barriers[spawnPosition], positions[spawnPosition].transform.position, transform.rotation);
            timer = delayTimer;      
        }
    }

    IEnumerator DisableButtons(int side)
    {
        // The animated button is always 1 - side. With the 1.5 s default, two left spawns within 6
        // s raise buttonAnimations[1] to 2; the first coroutine only lowers it to 1, so the
        // Animator stays on until the second one ends.
        buttonAnimations[1 - side]++;
        yield return new WaitForSeconds(6f);
        if (--buttonAnimations[1 - side] == 0)
            DirButtons[1 - side].GetComponent<Animator>().enabled = false;

        // Brings the opposite button to full opacity over 0.1 s, then dims all buttons to 0.3
        // alpha after a further 7 s.
        if (isOpen) {
            if (side == 0)
            {
                DirButtons[1].GetComponent<SpriteRenderer>().DOFade(1, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    for (int i = 0; i < DirButtons.Length; i++)
                        DirButtons[i].GetComponent<SpriteRenderer>().DOFade(0.3f, 0.1f).SetEase(Ease.Linear).SetDelay(7f);
                });
            }else if (side == 1)
            {

                DirButtons[0].GetComponent<SpriteRenderer>().DOFade(1, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    for (int i = 0; i < DirButtons.Length; i++)
                        DirButtons[i].GetComponent<SpriteRenderer>().DOFade(0.3f, 0.1f).SetEase(Ease.Linear).SetDelay(7f);
                });
            }
        }
    }

}
