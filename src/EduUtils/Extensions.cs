using UnityEngine;

/// <summary>Its child icons are the lives.</summary>
public class LifeHUD : MonoBehaviour
{
    /// <summary>Hides one icon and returns how many are left.</summary>
    public int decreaseLifes()
    {
        int left = 0;
        Transform last = null;
        foreach (Transform icon in transform)
            if (icon.gameObject.activeSelf)
            {
                left++;
                last = icon;
            }
        if (last == null) return 0;
        last.gameObject.SetActive(false);
        return left - 1;
    }
}

/// <summary>Shown, not edited, in the inspector.</summary>
public class ReadOnlyAttribute : System.Attribute { }

public static class EduUtilsExtensions
{
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T found = gameObject.GetComponent<T>();
        return found != null ? found : gameObject.AddComponent<T>();
    }

    /// <summary>Turns the transform in the screen's plane so that its x axis points at the target.</summary>
    public static void LookAt2D(this Transform transform, Transform target)
    {
        Vector3 d = target.position - transform.position;
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
    }
}
