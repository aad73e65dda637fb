/*
 * Runs one bridge crossing. Start hides six pieces of the target shape
 * (Shapes[briddge.shapesIndex]) and makes them clickable, and hides random pieces of every other
 * shape behind a penalty handler. Good pieces must be clicked in ascending child order. Each
 * accepted piece reappears with a splash, gets a footprint and plays the good sound. After the
 * sixth, this either wins the game or asks BriddgeScript for the next bridge. Each bad piece costs
 * one life, counted only once, and the game ends when lives reach zero.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PassTheBridgeSafely : MonoBehaviour
{

    public GameObject[] Shapes;

    public Camera boxCamera;

    public ParticleSystemCleaner ToonSplashEffect;

    public GameObject[] foots;

    private Randomizer badShapesRandom;

    /// <summary>
    /// Count of good pieces to hide; usedShapes gets one entry per piece, so maxListIndex is this
    /// minus one.
    /// </summary>
    int maxActivatedShapes = 6;

    List<int> usedShapes = new List<int>();

    int maxListIndex = 5;

    /// <summary>
    /// Winning needs currentBriddgeIndex above this, i.e. finishing the third bridge (index 2), so
    /// briddges must hold at least three.
    /// </summary>
    int finalBriddgeIndex = 1;

    public BriddgeScript briddge;




    List<GameObject> clickedTargets = new List<GameObject>();

    private Transform[] GoodShapeChild;
    private Transform[] BadShapeChild;

    /// <summary>
    /// Position in the sorted usedShapes of the next good piece the player must click.
    /// </summary>
    int curentListIndex = 0;
    int footIndex = 0;

    void Start()
    {
        int randomNumber = 0;
        int min = 1;
        int diff = 1;
        for(int i = 0; i < maxActivatedShapes; i++)
        {
            do
            {
               // Each pass draws from one pair of child indices: 1–2, then 3–4, 5–6, up to 11–12.
               // Index 0 of GetComponentsInChildren is the shape root itself, and the picks come
               // out distinct and already ascending.
               randomNumber = Random.Range(diff, diff + min + 1);
            }
            while (usedShapes.Contains(randomNumber));

            usedShapes.Add(randomNumber);
            Debug.Log(randomNumber);
            GoodShapeChild = Shapes[briddge.shapesIndex].transform.GetComponentsInChildren<Transform>();
            // A zero-duration fade sets the piece's alpha to 0 at once.
            GoodShapeChild[randomNumber].GetComponent<SpriteRenderer>().DOFade(0, 0f).SetEase(Ease.Linear);
            GoodShapeChild[randomNumber].gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(ClickedShape); //adds shape to mouse events
   

            diff = diff + min + 1;
        }
        Debug.Log("Forma si Sunetul: " + Shapes[briddge.shapesIndex].name);

        for (int i = 0; i < Shapes.Length; i++) //gets bad shapes
        {
            if(i != briddge.shapesIndex) //if not equal to the good index then it continue
            {
                BadShapeChild = Shapes[i].transform.GetComponentsInChildren<Transform>();
                for (int j = 0; j <= 4; j++)
                {
                    // Picks can repeat, so fewer than five distinct pieces of a shape may end up
                    // hidden.
                    int randomBad = Random.Range(1, 13); //because in good shape list, for each element, we have each piece that compose the shape
                                                         //starting from index 1 until 12.
                    BadShapeChild[randomBad].GetComponent<SpriteRenderer>().DOFade(0, 0f).SetEase(Ease.Linear);
                    BadShapeChild[randomBad].gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(ClickedBadShape);
                }
            }
        }
        usedShapes.Sort();
    }

    private void ClickedBadShape(GameObject target, MouseEventType type) 
    {
        
        // clickedTargets makes each bad piece cost at most one life.
        if (type == MouseEventType.CLICK && !briddge.isDead && !clickedTargets.Contains(target)) 
        {
            Debug.Log("Bad");
            clickedTargets.Add(target);
            briddge.sManager.Play(briddge.badFXClip);
            if (briddge.lifeHUD.decreaseLifes() == 0) {
                Debug.Log("END GAME BAD");
                briddge.die(DEADTYPE.NORMAL);
            }
        }

    }

    private void ClickedShape(GameObject target, MouseEventType type)
    {
        

        if (type == MouseEventType.CLICK)
        {
            int targetIndex = System.Array.IndexOf(GoodShapeChild, target.transform);

            // A piece above the expected index is ignored. With usedShapes [2, 3, 6, 8, 9, 12] and
            // curentListIndex 0, clicking index 3 does nothing, while clicking 2 is accepted.
            if (targetIndex > usedShapes[curentListIndex])
            {
                Debug.Log("Bad Click");
                return;
            }


                // Unsubscribing stops an accepted piece from being counted again.
                GoodShapeChild[targetIndex].GetComponent<MouseEventSystem>().MouseEvent -= new GenericMouseEvent<GameObject>.MouseDelegate(ClickedShape);
                Instantiate(ToonSplashEffect, GoodShapeChild[targetIndex].position, Quaternion.identity);
                GoodShapeChild[targetIndex].GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.Linear).OnComplete(() => 
                {
                    // Footprints alternate between foots[0] and foots[1], each moving to the piece
                    // once its 0.5 s fade-in ends.
                    foots[footIndex].transform.position = GoodShapeChild[targetIndex].position;
                    footIndex++;
                    if (footIndex > 1)
                    {
                        footIndex = 0;
                    }
                });
                 
                Debug.Log("Good Click");
                briddge.sManager.Play(briddge.goodFXClip);    
                curentListIndex++;
                // True after the sixth accepted piece, since indices 0 to 5 cover all entries of
                // usedShapes.
                if (curentListIndex > maxListIndex)
            {
                if (briddge.currentBriddgeIndex > finalBriddgeIndex)
                {
                    Debug.Log("END GAME GOOD");
                    clickedTargets.Clear();
                    briddge.die(DEADTYPE.WIN);
                } else
                {
                    clickedTargets.Clear();
                    briddge.putQ();
                }

            }

        }

    }







}
