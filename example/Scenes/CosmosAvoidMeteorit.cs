/*
 * Builds the cosmos scene from the camera, lives and sounds, then the addend inputs, the weapon
 * and effects, three meteors with their targets, a barrier, and a radar. Top and left buttons are
 * two-child ObjectSequences starting on child 0. The left and right numbers are ten-digit
 * sequences. Each meteor carries tens and units digit sequences and starts at scale 0 above its go
 * position's row. The radar's four circles also start at scale 0.
 */
using EduUtils.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Twenty top buttons and nine left buttons (off/on) give the addends, shown again by two left digits and a
    /// right digit; three meteors, at scale 0, fly from the top toward their go positions at the bottom, crossing the
    /// EndBarrier; a radar in the top right corner sweeps over four circles.</summary>
    public static void CosmosAvoidMeteorit()
    {
        Cam();
        var game = Obj("CosmosAvoidMeteorit").AddComponent<CosmosAvoidMeteorit>();
        game.lifeHUD = Lives();
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.WhiteBg = Sprite("WhiteBg");
        // The white background starts with alpha 0.
        game.WhiteBg.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        game.topButtons = new ObjectSequence[20];
        // Top buttons step 0.6 from x -6.6, so button 19 sits at x 4.8.
        for (int i = 0; i < game.topButtons.Length; i++) game.topButtons[i] = Seq("topButton" + i, null, -6.6f + 0.6f * i, 4.3f, 2, "light");
        game.leftButtons = new ObjectSequence[9];
        // Left buttons step down 0.7 from y 3.2, so button 8 sits at y -2.4.
        for (int i = 0; i < game.leftButtons.Length; i++) game.leftButtons[i] = Seq("leftButton" + i, null, -8, 3.2f - 0.7f * i, 2, "light");
        game.leftNumber = new[] { Seq("leftNumber0", null, -7, -4.3f, 10, "digit"), Seq("leftNumber1", null, -6.5f, -4.3f, 10, "digit") };
        game.rightNumber = Seq("rightNumber", null, -5.5f, -4.3f, 10, "digit");
        game.ShootGun = Sprite("ShootGun", null, 0, -4.6f);
        game.LaserEffect = Prefab("LaserEffect");
        game.LaserEffect.AddComponent<SpriteRenderer>();
        game.poofEffect = Effect("poofEffect", 0.5f).gameObject;
        game.spawnPosition = Obj("spawnPosition", null, 0, 3.5f).transform;
        game.goPositions = new Transform[3];
        game.meteoriti = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Go positions lie at x -4.5, 0 and 4.5 on y -4, while meteors start at x -1.5, 0 and
            // 1.5 on y 3.5; index i pairs a meteor with its target.
            game.goPositions[i] = Obj("goPosition" + i, null, -4.5f + 4.5f * i, -4).transform;
            var meteor = game.meteoriti[i] = Circle("meteorit" + i, null, -1.5f + 1.5f * i, 3.5f);
            Seq("tens", meteor, -0.2f, 0, 10, "digit");
            Seq("units", meteor, 0.2f, 0, 10, "digit");
            meteor.transform.localScale = Vector3.zero;
        }
        // The EndBarrier is a trigger 18 wide and 0.2 tall at y -2.5, lying across every meteor's
        // path from y 3.5 to y -4.
        Box("EndBarrier", null, 0, -2.5f, 18, 0.2f, true);

        var radar = Obj("Radar", null, 7, 2.5f).AddComponent<RadarScript>();
        radar.radarLine = Circle("radarLine", radar.gameObject, 0, 0, 0.3f, true);
        // The offset moves radarLine's collider 1.2 out, onto the same radius as the circles, and
        // the bar child sits 1.2 up.
        radar.radarLine.GetComponent<CircleCollider2D>().offset = new Vector2(1.2f, 0);
        radar.bar = Circle("bar", radar.radarLine, 0, 1.2f, 0.3f, true);
        for (int i = 0; i < 4; i++)
        {
            // The circles sit at 20°, 110°, 200° and 290° on radius 1.2; circle0 lands near (1.13,
            // 0.41) from the radar.
            float a = (20 + 90 * i) * Mathf.Deg2Rad;
            Circle("circle" + i, radar.gameObject, 1.2f * System.MathF.Cos(a), 1.2f * System.MathF.Sin(a), 0.25f).transform.localScale = Vector3.zero;
        }
    }
}
