/*
 * Keeps this camera riding along with its parent until its world position passes maxY and maxX,
 * pinning each axis at its limit once passed. When both axes are pinned, it detaches itself and
 * letterBoxCamera so they stop following the parent. Reset puts both back under the cached parent
 * at their starting local positions.
 */
using UnityEngine;

public class CamController : MonoBehaviour
{
    public Transform letterBoxCamera;
    public float maxX = 52.93f;
    public float maxY = 7.05f;
    /// <summary>
    /// Each flag clears once the world position passes its limit, and from then on that axis is
    /// held at maxX or maxY every frame until Reset.
    /// </summary>
    bool canMoveX = true;
    bool canMoveY = true;
    Transform thisTransform;
    Transform parent;
    Vector3 thisInitialPosition;
    Vector3 letterBoxCameraInitialPosition;
    bool isMoveEnd = false;
    void Start()
    {
        thisTransform = this.transform;
        parent = thisTransform.parent;
        thisInitialPosition = thisTransform.localPosition;
        // Start caches the parent and local positions that Reset restores, so Reset must not run
        // before Start.
        letterBoxCameraInitialPosition = letterBoxCamera.localPosition;

    }
    // Update is called once per frame
    void Update()
    {
        if (isMoveEnd)
            return;
        if (canMoveY)
        {
            if (thisTransform.position.y > maxY)
            {
                canMoveY = false;
            }
        }
        else
        {
            // This runs from the frame after y first exceeds maxY, holding y at maxY, and x at
            // maxX as well once x has stopped.
            thisTransform.position = new Vector3(canMoveX? thisTransform.position.x : maxX, maxY, thisTransform.position.z);
        }

        if (canMoveX && thisTransform.position.x > maxX)
        {
            canMoveX = false;
            thisTransform.position = new Vector3(maxX, canMoveY ? thisTransform.position.y : maxY, thisTransform.position.z);
        }

        // Detaching both transforms from the shared parent means they stop following it, and
        // isMoveEnd then skips all later Update work.
        if (!canMoveX && !canMoveY)
        {
            isMoveEnd = true;
            thisTransform.parent = null;
            letterBoxCamera.parent = null;
        }
    }

    public void Reset()
    {
        // Reattach before restoring local positions, since those positions are relative to the
        // cached parent.
        thisTransform.parent = parent;
        letterBoxCamera.parent = parent;
        thisTransform.localPosition = thisInitialPosition;
        letterBoxCamera.localPosition = letterBoxCameraInitialPosition;
        canMoveX = true;
        canMoveY = true;
        isMoveEnd = false;
    }
}
