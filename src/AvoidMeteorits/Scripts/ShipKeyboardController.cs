/*
 * Steps this object left or right by angleToRotate degrees while an arrow key is held. Only one
 * tween runs at a time, and only while the main game's canClick is true. Targets landing between
 * 80 and 280 degrees are pulled back to the nearer of those two limits.
 */
using DG.Tweening;
using UnityEngine;

public class ShipKeyboardController : MonoBehaviour
{
    public AvoidMeteorits mainScript;
    public float rotateSpeed = .5f;
    public float angleToRotate = 10;

    public bool canMove = true;
    Transform thisTransform;

    void Start()
    {
        thisTransform = this.transform;
    }

    void GoLeft()
    {
        // canMove stays false until the tween's OnComplete, so a held key repeats one step per
        // finished tween.
        canMove = false;
        // eulerAngles.z runs from 0 to 360, so from 285 a step of 10 gives 275, which falls in
        // 90–280 and is set to 280.
        float targetValue = thisTransform.rotation.eulerAngles.z + (-1 * angleToRotate);
        if (targetValue > 90 && targetValue < 280)
        {
            targetValue = 280;
        }

        thisTransform.DORotate(new Vector3(0, 0, targetValue), rotateSpeed, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(() =>
        {
            canMove = true;
        });
    }

    void GoRight()
    {
        canMove = false;
        float targetValue = thisTransform.rotation.eulerAngles.z + angleToRotate;
        // From 75, a step of 10 gives 85, which is set back to 80.
        if (targetValue >= 0 && targetValue < 91 + angleToRotate && targetValue > 80)
        {
            targetValue = 80;
        }

        thisTransform.DORotate(new Vector3(0, 0, targetValue), rotateSpeed, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(() =>
        {
            canMove = true;
        });
    }

    void Update()
    {
        if (!canMove) //command already running
            return;

        if (!mainScript.canClick) //no click, NO move
            return;

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            GoLeft();
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            GoRight();
        }
    }
}
