/*
 * Spins this object forever about z, one full turn every rotateSpeed seconds; a negative
 * rotateDirection reverses the spin.
 */
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.GameUtil;
using UnityEngine;

public class RotateCircle : MonoBehaviour
{

    public float rotateSpeed = 1;
    public float rotateDirection = 1;
   
    void Start()
    {
        transform.DORotate(new Vector3(0, 0, 360 * rotateDirection), rotateSpeed, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);
    }
}
