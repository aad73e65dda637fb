using EduUtils.Visual;
using UnityEngine;

/// <summary>What the scene builders share. Positions are local to the parent. Art is blank: a sprite is an empty
/// SpriteRenderer.</summary>
public static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = Obj(name, parent, x, y);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>A sprite with a circle collider.</summary>
    public static GameObject Circle(string name, GameObject parent, float x, float y, float radius = 0.5f, bool trigger = false)
    {
        var go = Sprite(name, parent, x, y);
        var c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return go;
    }

    /// <summary>A sprite with a box collider.</summary>
    public static GameObject Box(string name, GameObject parent, float x, float y, float width = 1, float height = 1, bool trigger = false)
    {
        var go = Sprite(name, parent, x, y);
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
        return go;
    }

    /// <summary>An ObjectSequence of count sprites named PREFIX0..; the first one shown.</summary>
    public static ObjectSequence Seq(string name, GameObject parent, float x, float y, int count, string prefix = "")
    {
        var go = Obj(name, parent, x, y);
        var children = new GameObject[count];
        for (int i = 0; i < count; i++) children[i] = Sprite(prefix + i, go);
        var sequence = go.AddComponent<ObjectSequence>();
        sequence.children = children;
        sequence.setCurrentChildIndex(0);
        return sequence;
    }

    public static LifeHUD Lives(int count = 3)
    {
        var hud = Obj("LifeHUD", null, -8, 4.5f);
        for (int i = 0; i < count; i++) Sprite("life" + i, hud, i * 0.6f, 0);
        return hud.AddComponent<LifeHUD>();
    }

    public static AudioClip Clip(string name, float seconds = 0.5f) =>
        AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    public static Camera Cam(float x = 0, float y = 0)
    {
        var go = Obj("MainCamera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(x, y, -10);
        return go.AddComponent<Camera>();
    }

    /// <summary>A prefab asset, outside the scene until instantiated.</summary>
    public static GameObject Prefab(string name) => Engine.NewPrefab(name);

    /// <summary>An effect prefab that removes itself after the duration.</summary>
    public static ParticleSystemCleaner Effect(string name, float duration = 1)
    {
        var go = Prefab(name);
        go.AddComponent<SpriteRenderer>();
        var effect = go.AddComponent<ParticleSystemCleaner>();
        effect.duration = duration;
        return effect;
    }
}
