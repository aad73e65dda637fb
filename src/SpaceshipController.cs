/*
 * Makes the ship flash when fuel is low. StartBlinking runs a coroutine that hides and shows the
 * sprite and the first two children every blinkInterval seconds, and StopBlinking ends it with
 * everything visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceshipController : MonoBehaviour
{
    public float blinkInterval = 0.2f;
    public bool isBlinking = false;

    private SpriteRenderer shipRenderer;
    private GameObject[] shipFires;
    private float fadeValue = 0f;

    private void Start()
    {
        shipRenderer = gameObject.GetComponent<SpriteRenderer>();

        shipFires = new GameObject[2];
        // The object needs at least two children; they are toggled together with the sprite.
        shipFires[0] = transform.GetChild(0).gameObject;
        shipFires[1] = transform.GetChild(1).gameObject;
    }

    public void StartBlinking()
    {
        isBlinking = true;

        // Each call starts another coroutine, which is why AvoidPlanets checks isBlinking before
        // calling.
        StartCoroutine(BlinkShip());
    }

    IEnumerator BlinkShip()
    {
        while(isBlinking)
        {
            // fadeValue only records whether the last step hid the ship; the first step hides it.
            if(fadeValue == 0)
            {
                fadeValue = 1;
                shipRenderer.enabled = false;
                shipFires[0].SetActive(false);
                shipFires[1].SetActive(false);
            }
            else
            {
                fadeValue = 0;
                shipRenderer.enabled = true;
                shipFires[0].SetActive(true);
                shipFires[1].SetActive(true);
            }

            yield return new WaitForSeconds(blinkInterval);
        }
    }

    public void StopBlinking()
    {
        isBlinking = false;
        // StopAllCoroutines ends the loop at once rather than at its next isBlinking check, and
        // the ship is shown whichever step it stopped on.
        StopAllCoroutines();
        shipRenderer.enabled = true;
        shipFires[0].SetActive(true);
        shipFires[1].SetActive(true);
    }
}
