/*
 * Draws an aiming arrow that stretches from its own position to the mouse and turns toward it each
 * frame while shown. ShowArrow and HideArrow switch both this object and the head object on or
 * off, and Update does nothing while it is hidden.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour
{
    public GameObject arrowHeadObject;
    public float speed = 0.1f;

    public bool isShowing = false;

    public float mouseDistance = 0f;
    public float angle = 0f;

    private Transform thisTransform;
    private Vector3 mousePos;

    private void Start()
    {
        thisTransform = transform;
    }

    public void ShowArrow()
    {
        gameObject.SetActive(true);
        arrowHeadObject.SetActive(true);

        isShowing = true;
    }

    public void HideArrow()
    {
        gameObject.SetActive(false);
        arrowHeadObject.SetActive(false);

        isShowing = false;
    }

    private void Update()
    {
        if (!isShowing)
            return;

        mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        mousePos.z = 0.0f;

        mouseDistance = Vector3.Distance(thisTransform.position, mousePos);
        // Only the local y axis is scaled, by the distance to the mouse; a mouse 3 units away
        // gives a y scale of 3.
        thisTransform.localScale = new Vector3(1, mouseDistance, 1);

        Vector3 direction = mousePos - thisTransform.position;
        // The 90 degree offset points the local y axis, not x, at the mouse; each frame the
        // rotation moves only a Time.deltaTime * speed fraction of the way there.
        angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;

        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        thisTransform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * speed);
    }
}
