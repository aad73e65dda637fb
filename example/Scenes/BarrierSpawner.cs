using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Barriers come down from the left (-3, 4) or the right (3, 4) position; the shadow lies under the left
    /// one only, so right barriers fall on to y -50. The two direction buttons at the bottom are dim, their
    /// animators off until a barrier comes.</summary>
    public static void BarrierSpawner()
    {
        Cam();
        var spawner = Obj("BarrierSpawner").AddComponent<BarrierSpawner>();
        string[] sides = { "Left", "Right" };
        spawner.DirButtons = new GameObject[2];
        spawner.barriers = new GameObject[2];
        spawner.positions = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            float x = i == 0 ? -3 : 3;
            var button = Sprite("DirButton" + sides[i], null, x * 2, -4);
            button.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
            button.AddComponent<Animator>().enabled = false;
            spawner.DirButtons[i] = button;
            var barrier = Prefab("barrier" + sides[i]);
            barrier.AddComponent<SpriteRenderer>();
            barrier.AddComponent<BarriersScript>().speed = 4;
            var box = barrier.AddComponent<BoxCollider2D>();
            box.size = new Vector2(2, 0.5f);
            box.isTrigger = true;
            spawner.barriers[i] = barrier;
            spawner.positions[i] = Obj("position" + sides[i], null, x, 4);
        }
        Box("shadow", null, -3, -3, 3, 1).tag = "shadow";
    }
}
