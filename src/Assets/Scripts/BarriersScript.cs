/*
 * Moves the barrier down in its own local space at speed units per second, and destroys it once it
 * falls below y = -50 or touches an object tagged "shadow".
 */
using UnityEngine;

public class BarriersScript : MonoBehaviour
{
    public float speed;
    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector3(0, -1, 0) * speed * Time.deltaTime);

        if (transform.position.y < -50)
        {
            Destroy(gameObject);
        }
        
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "shadow")
        {
            Destroy(gameObject);
        }
    }
}
