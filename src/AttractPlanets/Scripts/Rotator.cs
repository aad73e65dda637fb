using UnityEngine;

public class Rotator : MonoBehaviour
{
    public bool isRotatingRight = true;
    public float rotateSpeed = 50f;
    private Transform thisTransform;
    public Color color;

    // Use this for initialization
    void Start()
    {
        thisTransform = transform;
        if (!isRotatingRight)
        {
            // Direction is fixed once in Start. Changing isRotatingRight later has no effect. The
            // speed is in degrees per second around Z.
            rotateSpeed = -rotateSpeed;
        }
    }

    // Update is called once per frame
    void Update()
    {
        thisTransform.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
    }
}
