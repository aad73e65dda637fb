/*
 * Subscribes to left clicks on every entry of buttons and logs the clicked button's index in that
 * array.
 */
using UnityEngine;
using EduUtils.Events;
using System;

public class RotateButtonsScript : MonoBehaviour
{
    public GameObject[] buttons;

    // Start is called before the first frame update
    void Start()
    {
        foreach (GameObject button in buttons)
        {
            button.GetOrAddComponent<MouseEventSystem>().MouseEvent += RotatePuzzlePart;
        }
    }

    void RotatePuzzlePart(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.LEFT_CLICK)
        {
            Debug.Log(Array.IndexOf(buttons, target));
        }
    }
}
