/*
 * Builds one subtraction round from a row of jar objects. SetupJars picks how many jars to show
 * and which of them are empty, retrying until the units digit of the jar count is not smaller than
 * the units digit of the empty count and the jar count has not been used before. It then sets each
 * shown jar's look, stores the counts and their difference in public fields, and starts ShowJars
 * to scale the jars in. Start caches the jar positions first, so ResetJarPositions can restore
 * them later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class JarsCalc : MonoBehaviour
{
    public ObjectSequence[] jars;
    Randomizer maxJarsOnScreen;
    Randomizer jarsTypeRnd;
    Randomizer jarsChildTypeIndex;
    Randomizer emptyJarsRnd;
    /// <summary>
    /// Jar counts used by earlier rounds; SetupJars rejects any count already in this list.
    /// </summary>
    List<int> usedNumbers = new List<int>();
    /// <summary>
    /// Round results read from outside: fullJarsCount is the shown jar count, emptyJarsCount the
    /// number of empty draws, and summ their difference.
    /// </summary>
    [HideInInspector]public int fullJarsCount;
    [HideInInspector]public int emptyJarsCount;
    [HideInInspector]public int maxIndex;
    [HideInInspector]public int summ;
    [HideInInspector]public List<int> emptyJars;
    [HideInInspector]public int emptyJarsToAtach;

    /// <summary>
    /// Jar type of the previous round; it starts at 0, so the first round never picks type 0.
    /// </summary>
    int lastJarType;
    [HideInInspector]public ObjectSequence jarChilds;
    int FirstCifra, SecondCifra;

    [HideInInspector]public int jarChild;

    Vector3[] jarInitialPositions;

    public void Start()
    {
        jarInitialPositions = new Vector3[jars.Length];
        for (int i = 0; i < jarInitialPositions.Length; i++)
        {
            jarInitialPositions[i] = jars[i].transform.position;
        }
		SetupJars();
    }

	public void SetupJars() {
		int possibleJarsType = 0;
        maxJarsOnScreen = new Randomizer(8, 31);
        jarsTypeRnd = new Randomizer(0, 2); // jars type
        jarsChildTypeIndex = new Randomizer(1,3);
        jarChild = jarsChildTypeIndex.getRandom();

        do
        {
            possibleJarsType = jarsTypeRnd.getRandom();
        }
        while (possibleJarsType == lastJarType);
        lastJarType = possibleJarsType; // pentru a nu se repeta jar type

        do
        {
            maxIndex = maxJarsOnScreen.getRandom();
            emptyJarsRnd = new Randomizer(0, maxIndex - 1, false);

            emptyJars = new List<int>();
            // One empty-jar draw per six shown jars, by integer division: 25 shown gives 4 draws,
            // and 11 shown gives 1.
            for (int j = 0; j < maxIndex / 6; j++)
            {
                emptyJars.Add(emptyJarsRnd.getRandom());
            }

            GetFirstNumber();
            GetSecondNumber();
        }
        while (FirstCifra < SecondCifra || usedNumbers.Contains(maxIndex));

        usedNumbers.Add(maxIndex);
        for (int i = 0; i < maxIndex; i++)
        {
            // Only the first maxIndex jars are configured, so jars needs at least that many
            // entries; later jars keep their previous state.
            jars[i].setCurrentChildIndex(possibleJarsType);
            jarChilds = jars[i].CurrentChild.GetComponent<ObjectSequence>();
            if (emptyJars.Contains(i))
            {
                // Child 0 of the inner sequence is the empty look; every other shown jar gets this
                // round's random content child.
                jarChilds.setCurrentChildIndex(0);
            }
            else
            {
                jarChilds.setCurrentChildIndex(jarChild);
            }
        }

        fullJarsCount = maxIndex;
        emptyJarsToAtach = maxIndex - emptyJars.Count;
        emptyJarsCount = emptyJars.Count;
        // summ is the expected answer, e.g. 25 - 4 = 21; emptyJarsToAtach holds the same value.
        summ = fullJarsCount - emptyJarsCount;
        Debug.Log(fullJarsCount.ToString() + "-" + emptyJarsCount.ToString() + "=" + summ.ToString());

        StartCoroutine(ShowJars());
    }

    public int GetFirstNumber()
    {
        string digits = maxIndex.ToString();
        char[] cifraArray = digits.ToCharArray();

        // Each pass overwrites FirstCifra, so it ends holding the units digit of maxIndex;
        // SetupJars ignores the return value.
        for (int i = 0; i < digits.Length; i++)
        {
            FirstCifra = int.Parse(cifraArray[i].ToString());
        }
        return maxIndex;
    }
    public int GetSecondNumber()
    {
        string digits = emptyJars.Count.ToString();
        char[] cifraArray = digits.ToCharArray();

        // SecondCifra likewise ends as the units digit of the empty count.
        for (int i = 0; i < digits.Length; i++)
        {
            SecondCifra = int.Parse(cifraArray[i].ToString());
        }
        return emptyJars.Count;
    }

    IEnumerator ShowJars()
    {
        // Scales the shown jars to full size one after another, starting a 0.5 s tween every 0.1
        // s.
        for (int i = 0; i < maxIndex; i++)
        {
            jars[i].transform.DOScale(1, 0.5f).SetEase(Ease.OutQuint);
            yield return new WaitForSeconds(.1f);
        }
    }

    public void ResetJarPositions()
    {
        // Restores the positions cached in Start, so it must run after Start; it resets every jar,
        // shown or not.
        for (int i = 0; i < jarInitialPositions.Length; i++)
        {
            jars[i].transform.position = jarInitialPositions[i];
        }
    }
}
