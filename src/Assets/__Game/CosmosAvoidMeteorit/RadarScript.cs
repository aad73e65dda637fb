/*
 * Sweeps radarLine clockwise at 50° per second; circles it touches pop to full size at once, and
 * circles touched by bar shrink to zero over 0.3 s.
 */
using DG.Tweening;
using EduUtils.Events;
using UnityEngine;

public class RadarScript : MonoBehaviour
{
    public GameObject radarLine;
    public GameObject bar;
    Vector3 rotationEuler;

    private void Start()
    {
        radarLine.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += RadarCircleDisplay;
        bar.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += HideCircle;
    }

    private void HideCircle(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("circle"))
        {
            other.transform.DOScale(0, 0.3f).SetEase(Ease.Linear);
        }
    }

    private void RadarCircleDisplay(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("circle"))
        {
            other.transform.DOScale(1, 0f).SetEase(Ease.Linear);
        }
    }

    private void Update()
    {
        // Subtracting around Z turns the line clockwise; the angle keeps accumulating without
        // wrapping.
        rotationEuler -= Vector3.forward * 50f * Time.deltaTime;
        radarLine.transform.rotation = Quaternion.Euler(rotationEuler);
    }
}
