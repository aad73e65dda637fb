/*
 * Fills each entry of Numbers with a number shown through its ObjectSequence digit slots, then
 * pops the entries in one after another. With the default numberCount of 0, entry i shows i. The
 * first ten entries use one slot, shifted right by 0.212, with the second slot hidden. Later
 * entries show both digits via GetNumbersIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.ThreadTracker;
using EduUtils.Common;
using EduUtils.Logging;
using UnityEngine.UI;
using System.Timers;
using EduUtils.Interface;
using EduUtils.Sound;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class NumbersDisplay : MonoBehaviour
{

    public GameObject[] Numbers;
    ObjectSequence[] numbersChild;
    public int numberCount = 0;
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < Numbers.Length; i++)
        {

            // numbersChild is a shared field, so it must hold the current entry's slots before
            // GetNumbersIndex reads it.
            numbersChild = Numbers[i].GetComponentsInChildren<ObjectSequence>();

            if (i <= 9)
            {
                Vector3 updatePosition = new Vector3(numbersChild[0].transform.position.x + .212f, numbersChild[0].transform.position.y);
                numbersChild[0].transform.position = updatePosition;
                numbersChild[1].gameObject.SetActive(false);
                numbersChild[0].setCurrentChildIndex(numberCount++);
            }

            else
            {
                GetNumbersIndex();
                numberCount++;
            }

        }
        StartCoroutine(displayNumbers());
    }

    IEnumerator displayNumbers()
    {
        for (int i = 0; i < Numbers.Length; i++)
        {
            // Each entry bounces to full scale over 0.2 s, starting 0.1 s after the previous one.
            Numbers[i].transform.DOScale(1, 0.2f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(0.1f);

        }
    }


    //Fonction appellée lorsqu'on a un nombre à deux chiffres
    public int GetNumbersIndex()
    {
        // Writes each decimal digit into the matching slot, so 12 puts 1 in slot 0 and 2 in slot
        // 1.
        String value = numberCount.ToString();
        char[] splitValue = value.ToCharArray();

        for (int i = 0; i < value.Length; i++)
        {
            int number = int.Parse(splitValue[i].ToString());
            numbersChild[i].setCurrentChildIndex(number);
        }

        return numberCount;

    }
}
