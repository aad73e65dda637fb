/*
 * Builds the attract-planets scene from a camera, a manager that holds sounds, a replay box and
 * two levels, and one good-effect prefab lasting 2.5 seconds that both levels share. AttractLevel
 * makes each level under its own root holding an AttractPlanets. It fills four parallel arrays,
 * clickableObjects, their spring joints, bodies and controllers, always in the same order: 0 ship,
 * 1 planet0, 2 planet1, 3 meteorite. Every level root is left inactive once it is built.
 */
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Two inactive levels, each a ship, a teleporter, planet0 behind the teleporter whose spring comes to
    /// rest in it, a turning planet1 and a meteorite; every one of them clickable, with a disabled spring.</summary>
    public static void AttractPlanetsLevelManager()
    {
        Cam();
        var manager = Obj("AttractPlanetsLevelManager").AddComponent<AttractPlanetsLevelManager>();
        manager.clickFX = Clip("click");
        manager.goodFX = Clip("good");
        manager.badFX = Clip("bad");
        manager.replayButton = Box("replayButton", null, 8, -4.3f);
        var good = Effect("goodEffect", 2.5f);
        manager.levels = new[]
        {
            AttractLevel("Level1", good, new Vector2(-5, 0), Vector2.zero, new Vector2(2.5f, 0), new Vector2(0, 3.5f), new Vector2(-3, -3)),
            AttractLevel("Level2", good, new Vector2(-6, 3), new Vector2(2, -1), new Vector2(4, -2), new Vector2(-2, -3), new Vector2(5, 3)),
        };
    }

    static AttractPlanets AttractLevel(string name, EduUtils.Visual.ParticleSystemCleaner good, Vector2 ship, Vector2 teleporter,
        Vector2 planet0, Vector2 planet1, Vector2 meteorite)
    {
        var root = Obj(name);
        var level = root.AddComponent<AttractPlanets>();
        level.goodEffectPrefab = good;
        level.lineColor = new Color(0, 1, 1, 1);
        level.lineRendererMaterial = new Material();
        // The teleporter is a trigger of radius 1, with an empty spinPoint child at its centre.
        level.teleporter = Circle("teleporter", root, teleporter.x, teleporter.y, 1, true);
        Obj("spinPoint", level.teleporter);
        var places = new[] { ship, planet0, planet1, meteorite };
        string[] names = { "ship", "planet0", "planet1", "meteorit0" };
        float[] radii = { 0.4f, 0.6f, 0.8f, 0.4f };
        level.clickableObjects = new GameObject[4];
        level.clickableObjectSpringJoints = new SpringJoint2D[4];
        level.clickableObjectRigidBodies = new Rigidbody2D[4];
        level.shipOrPlanetControllers = new ShipOrPlanetController[4];
        // Index i is the same object in all four arrays, so names, places and radii must keep the
        // ship, planet0, planet1, meteorite order.
        for (int i = 0; i < 4; i++)
        {
            var go = level.clickableObjects[i] = Circle(names[i], root, places[i].x, places[i].y, radii[i]);
            var body = level.clickableObjectRigidBodies[i] = go.AddComponent<Rigidbody2D>();
            body.gravityScale = 0;
            // Only names starting with "planet" are kinematic, so the ship and meteorite are
            // dynamic bodies; with gravity 0 none of them falls.
            body.isKinematic = names[i].StartsWith("planet");
            var spring = level.clickableObjectSpringJoints[i] = go.AddComponent<SpringJoint2D>();
            spring.enabled = false;
            // planet0's rest length is its distance to the teleporter: in Level1 (2.5,0)-(0,0)
            // gives 2.5, in Level2 (4,-2)-(2,-1) gives √5 ≈ 2.24. Every other spring uses 1.5.
            spring.distance = i == 1 ? (planet0 - teleporter).magnitude : 1.5f;
            spring.dampingRatio = 0.5f;
            level.shipOrPlanetControllers[i] = go.AddComponent<ShipOrPlanetController>();
        }
        // Index 2 is planet1, the only object that gets a Rotator.
        level.clickableObjects[2].AddComponent<Rotator>();
        root.SetActive(false);
        return level;
    }
}
