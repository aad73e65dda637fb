/*
 * Each frame puts this head on endPos and copies parentTransform's rotation, so it follows the
 * stretched arrow's end.
 */
using UnityEngine;

public class ArrowHeadController : MonoBehaviour
{
    public Transform parentTransform;
    public Transform endPos;

    private Transform thisTransform;

    private void Start()
    {
        thisTransform = transform;
    }

    private void Update()
    {
        thisTransform.position = endPos.position;
        thisTransform.rotation = parentTransform.rotation;
    }
}
