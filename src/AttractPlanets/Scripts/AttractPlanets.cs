/*
 * Runs one level of a linking puzzle: the player clicks one object and then another, a line
 * follows the mouse between the two clicks, and the second click connects the pair with a
 * SpringJoint2D. The teleporter's trigger events set each ship's isInTeleporter flag. A ship
 * entering the teleporter starts one delayed check. If every controller not named "meteorit" or
 * "planet" is then inside, the level locks input, plays the good effect and spins the ships into
 * the teleporter's first child. The level raises DoSound (1 on success, 2 on clicks) and raises
 * AttractPlanetsLevelDone when the effect's ParticleSystemDone fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Events;
using System;

public class AttractPlanets : MonoBehaviour
{
    public ParticleSystemCleaner goodEffectPrefab;
    public float waitTimeBeforeCheckIfAllInTeleporter = 0.5f;
    public float rotateObjectsSpeed = 1f;
    public float rotateTime = 2f;
    public event UnityEngine.Events.UnityAction AttractPlanetsLevelDone;
    public event UnityEngine.Events.UnityAction<int> DoSound;
    /// <summary>
    /// The four arrays are used as parallel lists. SpaceObjectClicked finds an index in
    /// clickableObjects with Array.IndexOf and reuses it for the joints, bodies and controllers, so
    /// all four need the same order and length.
    /// </summary>
    public GameObject[] clickableObjects;
    public SpringJoint2D[] clickableObjectSpringJoints;
    public Rigidbody2D[] clickableObjectRigidBodies;
    public ShipOrPlanetController[] shipOrPlanetControllers;
    public GameObject teleporter;
    public Color lineColor;
    public Material lineRendererMaterial;

    /// <summary>
    /// Set true by putQ in Start and false when the level completes. AttractPlanetsLevelManager
    /// also reads it to decide whether replay is allowed.
    /// </summary>
    public bool canClick;
    /// <summary>
    /// True from the first click of a pair until the pair is resolved or cancelled. While it is
    /// true, Update drags the line's end point.
    /// </summary>
    private bool isLineShowing;
    private LineRenderer lineRenderer;
    private Vector3 mousePosition;
    private bool levelDone;
    /// <summary>
    /// Keeps at most one CheckIfAllInTeleporter running. It is cleared only when a check fails.
    /// </summary>
    private bool startedChecking;

    void Start()
    {
        foreach (GameObject clickableObject in clickableObjects)
        {
            // Every clickable object sends its mouse events to SpaceObjectClicked.
            clickableObject.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(SpaceObjectClicked);
        }

        ColliderEventSystem teleporterEvents = teleporter.GetOrAddComponent<ColliderEventSystem>();
        teleporterEvents.TriggerEntered += new ColliderEventSystem.ColliderDelegate(TeleporterEntered);
        teleporterEvents.TriggerExited += new ColliderEventSystem.ColliderDelegate(TeleporterExited);

        putQ();
    }

    void TeleporterEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (levelDone)
            return;
        // Only colliders whose name contains "ship" count, and they must carry a
        // ShipOrPlanetController because its result is used directly.
        if (!other.name.Contains("ship"))
            return;
        other.gameObject.GetComponent<ShipOrPlanetController>().isInTeleporter = true;
        // A later ship only sets its flag here; the check that is already pending will read that
        // flag when its wait ends.
        if (startedChecking)
            return;
        startedChecking = true;
        StartCoroutine(CheckIfAllInTeleporter(waitTimeBeforeCheckIfAllInTeleporter));
    }

    void TeleporterExited(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Unlike entry, exit has no levelDone guard, so flags keep updating after completion.
        if (!other.name.Contains("ship"))
            return;
        other.gameObject.GetComponent<ShipOrPlanetController>().isInTeleporter = false;
    }

    IEnumerator CheckIfAllInTeleporter(float waitTime)
    {
        if (levelDone)
            yield break;
        // The wait lets entering ships settle. With the default 0.5, a ship that passes through
        // and leaves within half a second is not counted.
        yield return new WaitForSeconds(waitTime);
        bool doContinue = true;
        foreach (ShipOrPlanetController shipOrPlanetController in shipOrPlanetControllers)
        {
            // Meteors and planets are skipped, so only the remaining controllers decide the
            // result. If none remain, the check succeeds.
            if (shipOrPlanetController.name.Contains("meteorit") || shipOrPlanetController.name.Contains("planet"))
                continue;
            if (!shipOrPlanetController.isInTeleporter)
            {
                doContinue = false;
                break;
            }
        }

        if (doContinue)
        {
            // Setting levelDone stops further teleporter entries from starting checks. Clearing
            // canClick ignores further clicks.
            levelDone = true;
            canClick = false;
            // A line left from a half-finished pair is removed so Update stops drawing it.
            if (lineRenderer != null)
            {
                isLineShowing = false;
                Destroy(lineRenderer);
                lineRenderer = null;
            }
            if (DoSound != null)
                DoSound(1);
            ParticleSystemCleaner particle = Instantiate(goodEffectPrefab, teleporter.transform.position, Quaternion.identity);
            particle.ParticleSystemDone += GoodEffectDone;
            // child from teleporter - position
            Transform posTransform = teleporter.transform.GetChild(0);
            // The loop count of -1 spins forever. Incremental mode adds another -360 degrees on
            // each loop.
            posTransform.DORotate(new Vector3(0, 0, -360), rotateObjectsSpeed, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
            foreach (GameObject go in clickableObjects)
            {
                if (go.name.Contains("meteorit") || go.name.Contains("planet"))
                    continue;
                // Reparenting onto the spinning child, then moving to its local origin and scaling
                // to zero over rotateTime, makes each ship spiral inward and vanish.
                go.transform.parent = posTransform;
                go.transform.DOLocalMove(Vector3.zero, rotateTime).SetEase(Ease.InQuad);
                go.transform.DOScale(Vector3.zero, rotateTime).SetEase(Ease.InQuad);
            }
        }
        else
        {
            // Clearing the flag lets the next ship entry start a fresh check.
            startedChecking = false;
        }
    }

    void GoodEffectDone(EduUtils.Events.ParticleSystemEvent target)
    {
        Debug.Log("Change level");
        if (AttractPlanetsLevelDone != null)
            AttractPlanetsLevelDone();
    }
    
    /// <summary>
    /// The first click starts a pair and the second click resolves it. Only EventClick counts, and
    /// nothing happens while canClick is false.
    /// </summary>
    void SpaceObjectClicked(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.EventClick)
        {
            if(canClick)
            {
                if (!isLineShowing)
                {
                    // destroy existing joints
                    foreach(SpringJoint2D sj in clickableObjectSpringJoints)
                    {
                        // Starting a new pair releases every active spring, so each new link
                        // replaces all earlier ones.
                        if(sj.enabled)
                        {
                            sj.connectedBody = null;
                            sj.enabled = false;
                        }
                    }

                    if (DoSound != null)
                        DoSound(2);

                    // create line renderer
                    lineRenderer = target.AddComponent<LineRenderer>();
                    lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    lineRenderer.receiveShadows = false;
                    // Both ends begin at the clicked object; Update then moves end 1 to the mouse.
                    lineRenderer.SetPosition(0, target.transform.position);
                    lineRenderer.SetPosition(1, target.transform.position);

                    lineRenderer.startWidth = 0.2f;
                    lineRenderer.endWidth = 0.2f;

                    lineRenderer.material = lineRendererMaterial;
                    lineRenderer.startColor = lineColor;
                    lineRenderer.endColor = lineColor;
                    lineRenderer.sortingLayerName = "Foreground2";
                    isLineShowing = true;
                }
                else
                {
                    // If the line component is already gone, the click only resets the state and
                    // starts nothing.
                    if (lineRenderer == null)
                    {
                        isLineShowing = false;
                    }
                    else if (lineRenderer.gameObject == target)
                    {
                        // Clicking the same object again cancels the pair.
                        isLineShowing = false;
                        Destroy(lineRenderer);
                        lineRenderer = null;
                    }
                    else
                    {
                        int selectedItem = Array.IndexOf(clickableObjects, lineRenderer.gameObject);
                        int secondItem = Array.IndexOf(clickableObjects, target);
                        // A pair of two objects already in the teleporter is ignored, and the line
                        // stays for another choice.
                        if(shipOrPlanetControllers[selectedItem].isInTeleporter && shipOrPlanetControllers[secondItem].isInTeleporter)
                        {
                            return;
                        }
                        isLineShowing = false;
                        Debug.Log("GOOD CLICK");
                        if (DoSound != null)
                            DoSound(2);
                        // The joint used is the first object's if its name contains "meteorit",
                        // otherwise the second object's. For example, clicking a planet and then a
                        // meteor enables the meteor's joint, connected to the planet's body.
                        if (clickableObjectSpringJoints[selectedItem].name.Contains("meteorit"))
                        {
                            clickableObjectSpringJoints[selectedItem].connectedBody = clickableObjectRigidBodies[secondItem];
                            clickableObjectSpringJoints[selectedItem].enabled = true;
                        }
                        else
                        {
                            clickableObjectSpringJoints[secondItem].connectedBody = clickableObjectRigidBodies[selectedItem];
                            clickableObjectSpringJoints[secondItem].enabled = true;
                        }
                        Destroy(lineRenderer);
                        lineRenderer = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enables clicking; called once from Start after all handlers are wired.
    /// </summary>
    void putQ()
    {
        canClick = true;
    }

	void Update ()
    {
        if (!isLineShowing)
            return;
        // The line can be destroyed by completion or cancellation, so a missing component also
        // clears the flag.
        if (lineRenderer == null)
        {
            isLineShowing = false;
            return;
        }
        mousePosition = EduUtils.Common.EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
        // Zeroing z keeps the line end in the 2D plane instead of at the camera's depth.
        mousePosition.z = 0;
        lineRenderer.SetPosition(1, mousePosition);
    }
}
