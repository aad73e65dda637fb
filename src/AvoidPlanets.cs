/*
 * Runs one level in which the ship is aimed at the mouse and launched with a single click, then
 * must touch every collectible before fuel runs out without hitting a planet or meteorite. Start
 * hooks events on the obstacles and collectibles, Update handles aiming and the launch, and
 * FixedUpdate holds the launch speed, burns fuel and ends the flight when the tank is empty.
 * AvoidPlanetsLevelDone reports the outcome: true once every item is collected and the good effect
 * ends, and false once the bad effect after a crash or an empty tank ends.
 */
using UnityEngine;
using EduUtils.Events;
using System;
using EduUtils.Common.ThreadTracker;
using EduUtils.Visual;

/// <summary>
/// SOUNDS:
/// 0 -> BAD
/// 1 -> GOOD
/// 2 -> HUM
/// </summary>

public class AvoidPlanets : MonoBehaviour
{
    public float maxFuel = 10.0f;

    public float maxClickDistance = 4.0f;
    public float spaceshipMaxForce = 1.0f;
    public float minClickDistance = 0.1f;

    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner badEffectPrefab;

    public GameObject spaceship;
    public GameObject[] spaceshipFlames;

    public ArrowController arrowController;
    public Rigidbody2D spaceshipRigidBody2D;

    public GameObject[] planetsAndMeteorites;
    public GameObject[] itemsToCollect;

    public Transform fuelBar;
    public SpaceshipController spaceshipController;

    [HideInInspector]
    public bool hasExploded = false;

    public bool canClick = false;
    public bool isFlying = false;

    private Vector3 mousePos;
    private float fuel;
    /// <summary>
    /// Launch speed in world units per second; FixedUpdate holds the velocity magnitude at this
    /// value.
    /// </summary>
    private float constantSpeed;
    private int collected = 0;

    public event UnityEngine.Events.UnityAction<bool> AvoidPlanetsLevelDone;
    public event UnityEngine.Events.UnityAction<int> DoSound;

    private void Start()
    {
        foreach (GameObject planetOrMeteorite in planetsAndMeteorites)
            planetOrMeteorite.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += PlanetOrMeteoriteEntered;

        foreach (GameObject itemToCollect in itemsToCollect)
            itemToCollect.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ItemToCollectEntered;

        fuel = maxFuel;

        putQ();
    }

    private void ItemToCollectEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Only an object whose name contains space_ship counts; anything else touching the item is
        // ignored.
        if (!other.name.Contains("space_ship"))
            return;

        // Unsubscribing and deactivating the item keeps a second contact from counting it twice.
        eventTarget.TriggerEntered -= ItemToCollectEntered;
        eventTarget.gameObject.SetActive(false);

        DoSound?.Invoke(1);

        collected++;

        // Only the last item's effect carries the GoodEffectDone callback, so success is reported
        // after that effect finishes.
        if (collected >= itemsToCollect.Length)
        {
            isFlying = false;
            Destroy(spaceship);
            GameObject.Instantiate(goodEffectPrefab, eventTarget.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
        }
        else
        {
            GameObject.Instantiate(goodEffectPrefab, eventTarget.transform.position, Quaternion.identity);
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("LOAD NEXT LEVEL");
        AvoidPlanetsLevelDone?.Invoke(true);
    }

    private void PlanetOrMeteoriteEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (!other.name.Contains("space_ship"))
            return;

        // Stopping the flight first keeps FixedUpdate from burning fuel or resetting the velocity
        // after the crash.
        isFlying = false;

        foreach (GameObject go in spaceshipFlames)
        {
            go.SetActive(false);
        }

        spaceship.SetActive(false);

        Debug.Log("BAD OBJECT HIT");

        DoSound?.Invoke(0);

        hasExploded = true;
        // The effect spawns at the ship's position after it is deactivated; BadEffectDone then
        // clears hasExploded and reports failure.
        GameObject.Instantiate(badEffectPrefab, spaceship.transform.position, Quaternion.identity).ParticleSystemDone += BadEffectDone;
    }

    private void BadEffectDone(ParticleSystemEvent target)
    {
        hasExploded = false;
        AvoidPlanetsLevelDone?.Invoke(false);

    }

    private void putQ()
    {
        // Allows aiming and the one launch in Update.
        canClick = true;
    }

    private void Update()
    {
        if (canClick == false)
            return;

        // The mouse is converted to world space with z set to 0, so the distance and angle are
        // measured in the 2D plane.
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0.0f;

        Vector3 diff = mousePos - spaceship.transform.position;
        diff.Normalize();

        float rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        // Before launch the nose follows the mouse; the 90 degree offset points the local up axis
        // at it.
        spaceship.transform.rotation = Quaternion.Euler(0f, 0f, rot_z - 90);

        if (Input.GetMouseButtonDown(0) == true)
        {
            DoSound?.Invoke(2);

            arrowController.HideArrow();

            float dist = Vector3.Distance(spaceship.transform.position, mousePos);

            // Clamping keeps the launch strength in range; with the defaults, a click 6 units away
            // counts as 4 and one 0.05 away as 0.1, giving speeds of 4 and 0.1 with a force factor
            // of 1.
            if (dist > maxClickDistance)
                dist = maxClickDistance;
            else if (dist < minClickDistance)
                dist = minClickDistance;

            constantSpeed = dist * spaceshipMaxForce;
            spaceshipRigidBody2D.AddForce(diff.normalized * constantSpeed, ForceMode2D.Impulse);

            foreach (GameObject go in spaceshipFlames)
            {
                go.SetActive(true);
            }

            // Nothing in this class sets canClick back to true, so each level instance allows one
            // launch.
            canClick = false;
            isFlying = true;
        }
    }

    private void FixedUpdate()
    {
        if (isFlying)
        {
            // The magnitude is reset every physics step to the launch speed, while the ship keeps
            // the direction physics gives it.
            spaceshipRigidBody2D.velocity = constantSpeed * spaceshipRigidBody2D.velocity.normalized;

            // Inside FixedUpdate, Time.deltaTime is the fixed step, so maxFuel counts seconds of
            // flight. The bar's x scale grows from 0 to 1 as fuel burns; 7.5 of 10 left gives
            // 0.25.
            fuel = fuel - Time.deltaTime;
            fuelBar.localScale = new Vector3(1 - fuel / maxFuel, 1, 1);

            // Checking isBlinking keeps a new blink coroutine from starting on every step once
            // fuel drops below 2.
            if (fuel < 2f && spaceshipController.isBlinking == false)
            {
                spaceshipController.StartBlinking();
            }

            if (fuel <= 0)
            {
                isFlying = false;
                spaceshipController.StopBlinking();

                foreach (GameObject go in spaceshipFlames)
                {
                    go.SetActive(false);
                }

                spaceship.SetActive(false);

                DoSound?.Invoke(0);
                GameObject.Instantiate(badEffectPrefab, spaceship.transform.position, Quaternion.identity).ParticleSystemDone += BadEffectDone;
            }
            else
            {
                Vector2 velocity = spaceshipRigidBody2D.velocity;
                // A zero velocity has no direction, so in that case the ship keeps its last
                // rotation.
                if (velocity != Vector2.zero)
                {
                    float rot_z = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
                    spaceship.transform.rotation = Quaternion.Euler(0f, 0f, rot_z - 90);
                }
            }
        }
    }
}
