using DG.Tweening;
using UnityEngine;

public class HeadScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Toggles this object's visibility every 1.5 s, starting after 1.5 s.
        InvokeRepeating("ChangeHidden", 1.5f, 1.5f);
    }

    void ChangeHidden()
    {
        this.gameObject.SetActive(!this.gameObject.activeSelf);
    }
}
