using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>The rocket at (0, -3) slides within x -3.89..3.89. Rows of three trigger pieces fall from y 6, at x -3.5,
    /// 0 and 3.5: platforms, stars (`effect`), red pieces and a sphere; five kinds of row, each with a star but the last.
    /// The bar on the right starts at height 0.</summary>
    public static void RocketControll()
    {
        Cam();
        string[][] rows =
        {
            new[] { "platform1", "effect", "platform2" },
            new[] { "red", "platform3", "effect" },
            new[] { "effect", "sphere", "red" },
            new[] { "platform4", "red", "effect" },
            new[] { "platform5", "platform6", "platform7" },
        };
        var spawner = Obj("spawner").AddComponent<PlatformGO>();
        spawner.platformPrefab = new GameObject[rows.Length];
        for (int i = 0; i < rows.Length; i++)
        {
            var row = spawner.platformPrefab[i] = Prefab("platformPrefab" + i);
            row.AddComponent<Rigidbody2D>().gravityScale = 0.2f;
            for (int k = 0; k < 3; k++) Box(rows[i][k], row, 3.5f * (k - 1), 0, 1.2f, 0.5f, true);
        }
        spawner.InstancePosition = Obj("InstancePosition", null, 0, 6);
        spawner.platformCount = 3;
        spawner.spawnWait = 1.5f;

        var whiteBg = Sprite("whiteBg");
        whiteBg.transform.position = new Vector3(0, 0, 1);
        var bar = Sprite("bar", null, 8, -4);
        bar.transform.localScale = new Vector3(1, 0, 1);
        var rocket = Sprite("rocket", null, 0, -3);
        rocket.AddComponent<PolygonCollider2D>();
        var game = rocket.AddComponent<RocketControll>();
        game.lifeHUD = Lives();
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.jumpFX = Clip("jumpFX");
        game.whiteBg = whiteBg;
        game.spawner = spawner;
        game.silverPuff = Effect("silverPuff").gameObject;
        game.bar = bar;
        game.acceleration = 5;
    }
}
