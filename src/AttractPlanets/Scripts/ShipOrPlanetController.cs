/*
 * Holds the flag that AttractPlanets sets and clears from teleporter trigger events.
 */
using UnityEngine;

public class ShipOrPlanetController : MonoBehaviour
{
    public bool isInTeleporter;
}
