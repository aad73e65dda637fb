/*
 * Builds the avoid-planets scene with a camera and a manager holding lives, sounds, a replay box
 * and two levels. The levels share a good effect lasting 0.5 seconds and a bad one lasting 1
 * second. AvoidLevel turns each level's lists into objects under an inactive root. Items, planets
 * and the meteorite come as Vector3 values where x and y are the local position and z is the
 * collider radius.
 */
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Two inactive levels, each a ship on the left, items to collect (x, y, radius) and rocks. Level 1: the
    /// items lie on the line y 0 from the ship. Level 2: planet0 sits on the straight way to item1, which the line
    /// through item0 still touches at its edge.</summary>
    public static void AvoidPlanetsLevelManager()
    {
        Cam();
        var manager = Obj("AvoidPlanetsLevelManager").AddComponent<AvoidPlanetsLevelManager>();
        manager.lifeHUD = Lives();
        manager.clickFX = Clip("click");
        manager.goodFX = Clip("good");
        manager.badFX = Clip("bad");
        manager.replayButton = Box("replayButton", null, 8, -4.3f);
        var good = Effect("goodEffect", 0.5f);
        var bad = Effect("badEffect", 1);
        manager.levels = new[]
        {
            AvoidLevel("Level1", good, bad, new Vector2(-6, 0),
                new[] { new Vector3(-1, 0, 0.5f), new Vector3(2, 0, 0.5f), new Vector3(5, 0, 0.5f) },
                new[] { new Vector3(0, 3, 1), new Vector3(0, -3, 1) }, new Vector3(4, -2.5f, 0.4f)),
            AvoidLevel("Level2", good, bad, new Vector2(-6, -3),
                new[] { new Vector3(-2, -3, 0.6f), new Vector3(6, -1.95f, 1) },
                new[] { new Vector3(3.6f, -2.16f, 0.4f), new Vector3(0, 2, 1.2f) }, new Vector3(-3, 2, 0.4f)),
        };
    }

    static AvoidPlanets AvoidLevel(string name, EduUtils.Visual.ParticleSystemCleaner good, EduUtils.Visual.ParticleSystemCleaner bad, Vector2 at,
        Vector3[] items, Vector3[] planets, Vector3 meteorite)
    {
        var root = Obj(name);
        var level = root.AddComponent<AvoidPlanets>();
        level.goodEffectPrefab = good;
        level.badEffectPrefab = bad;
        // The ship has radius 0.25, and its two flame children sit 0.4 below it, switched off.
        var ship = level.spaceship = Circle("space_ship", root, at.x, at.y, 0.25f);
        level.spaceshipFlames = new[] { Sprite("flame0", ship, -0.1f, -0.4f), Sprite("flame1", ship, 0.1f, -0.4f) };
        foreach (var flame in level.spaceshipFlames) flame.SetActive(false);
        // Gravity 0 keeps the ship still until something moves it.
        level.spaceshipRigidBody2D = ship.AddComponent<Rigidbody2D>();
        level.spaceshipRigidBody2D.gravityScale = 0;
        level.spaceshipController = ship.AddComponent<SpaceshipController>();
        // The arrow starts at the ship's position but is a child of the root, not of the ship. Its
        // head is a separate sprite, and ArrowHeadController gets the arrow's transform plus an
        // "end" point one unit up the arrow's local y.
        var arrow = Sprite("arrow", root, at.x, at.y);
        var head = Sprite("arrowHead", root);
        var arrowHead = head.AddComponent<ArrowHeadController>();
        arrowHead.parentTransform = arrow.transform;
        arrowHead.endPos = Obj("end", arrow, 0, 1).transform;
        level.arrowController = arrow.AddComponent<ArrowController>();
        level.arrowController.arrowHeadObject = head;
        level.arrowController.isShowing = true;
        level.arrowController.speed = 10;
        // The array has one slot more than planets, and the meteorite takes the last one. In
        // Level1 that gives planet0, planet1, meteorit0 at index 2.
        level.planetsAndMeteorites = new GameObject[planets.Length + 1];
        for (int i = 0; i < planets.Length; i++)
            level.planetsAndMeteorites[i] = Circle("planet" + i, root, planets[i].x, planets[i].y, planets[i].z);
        level.planetsAndMeteorites[planets.Length] = Circle("meteorit0", root, meteorite.x, meteorite.y, meteorite.z);
        level.itemsToCollect = new GameObject[items.Length];
        for (int i = 0; i < items.Length; i++)
            level.itemsToCollect[i] = Circle("item" + i, root, items[i].x, items[i].y, items[i].z, true);
        level.fuelBar = Sprite("fuelBar", root, 5, 4.5f).transform;
        // An x scale of 0 makes the fuel bar start empty.
        level.fuelBar.localScale = new Vector3(0, 1, 1);
        root.SetActive(false);
        return level;
    }
}
