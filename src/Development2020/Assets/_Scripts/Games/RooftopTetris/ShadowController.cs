using UnityEngine;

public class ShadowController : MonoBehaviour
{
    public Transform currentForm;
    Transform thisTransform;
	// Use this for initialization
	void Start ()
    {
        thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
    {
		// On a left press the form jumps to 0.2 above the shadow instead of finishing its fall.
		if(Input.GetMouseButtonDown(0))
        {
            currentForm.position = new Vector3(thisTransform.position.x, thisTransform.position.y+0.2f, 0);
        }
	}
}
