/*
 * Counts hits by the thrown popcorn on objects tagged tup and pogo, spawning a smiley and playing
 * the good sound for each. Once both flags are set, it clears them and runs Next. Next ends the
 * game through CircleTarget, or fades to black, starts a new round and fades back.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PopcornCollision : MonoBehaviour
{
    public bool tupHit = false;
	public bool pogoHit = false;
	bool nextLevel = true;

	public Transform effectPosition;
	public GameObject smileyEffect;
	public GameObject blackScreen;
	public CircleTarget NextLvl;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "tup")
        {
            // Flags persist across throws until both are set, so the two targets can be hit on
            // different throws.
            tupHit = true;
            Vector3 pos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 2f);
            Instantiate(smileyEffect, pos, Quaternion.identity);
            NextLvl.sManager.Play(NextLvl.goodFXClip);
        }

        if (coll.gameObject.tag == "pogo")
        {
            pogoHit = true;
            Vector3 pos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 2f);
            Instantiate(smileyEffect, pos, Quaternion.identity); 
            NextLvl.sManager.Play(NextLvl.goodFXClip);
        }

        if (tupHit && pogoHit)
        {
            Debug.Log("END LEVEL GOOD");
            // nextLevel goes false once the game ends, so later hits start no further rounds.
            if (nextLevel)
            {
                tupHit = false;
                pogoHit = false;
                StartCoroutine(Next());
            }
        }
    }

    IEnumerator Next()
    {
        SpriteRenderer screen = blackScreen.GetComponent<SpriteRenderer>();
        // With toAsk 8, Start's DoStart makes asked 1 and each finished round raises it. Finishing
        // the round where asked is 8 ends the game.
        if (NextLvl.asked >= NextLvl.toAsk)
        {
            Debug.Log("END GAME GOOD");
            screen.DOFade(1, 1).SetEase(Ease.Linear);
            nextLevel = false;
            NextLvl.die(1);
        }
        else
        {
            yield return new WaitForSeconds(1f);

            if (nextLevel)
            {
                // DoStart runs while the screen is fully black; the fade back then waits 0.5 s.
                screen.DOFade(1, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    NextLvl.DoStart();
                    screen.DOFade(0, 0.5f).SetEase(Ease.Linear).SetDelay(0.5f);
                });
            }
        }
    }
}
