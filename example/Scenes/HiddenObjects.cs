using EduUtils.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static readonly string[] hiddenKinds = { "apple", "ball", "bell", "boot", "cup", "fish", "hat", "key", "sock", "star" };

    /// <summary>Two pictures in the Levels sequence, each with two strips of four faint slots at the bottom and two
    /// inactive sets of four hidden things above them (sequences of the ten kinds, each kind with a collider); the
    /// white background covers the picture between levels. Nothing to click at the picture's middle.</summary>
    public static void HiddenObjects()
    {
        Cam();
        var game = Obj("HiddenObjects").AddComponent<HiddenObjects>();
        game.goodFX = Clip("good");
        game.badFX = Clip("bad");
        game.WhiteBg = Sprite("WhiteBg");
        game.goodEffect = Effect("goodEffect").gameObject;
        var levels = Obj("Levels");
        var pictures = new GameObject[2];
        for (int p = 0; p < pictures.Length; p++)
        {
            pictures[p] = Sprite("picture" + p, levels);
            for (int s = 0; s < 2; s++)
            {
                var strip = Obj("strip" + s, pictures[p], 0, -4);
                for (int i = 0; i < 4; i++)
                    foreach (var kind in HiddenThing("slot" + i, strip, -3 + 2 * i, 0, false).children)
                        kind.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
                strip.SetActive(false);
            }
            for (int s = 0; s < 2; s++)
            {
                var hidden = Obj("hidden" + s, pictures[p]);
                for (int i = 0; i < 4; i++) HiddenThing("thing" + i, hidden, -6 + 4 * i + s + p, (i + s + p) % 2 == 0 ? 3 : -1.5f, true);
                hidden.SetActive(false);
            }
        }
        var sequence = levels.AddComponent<ObjectSequence>();
        sequence.children = pictures;
        sequence.setCurrentChildIndex(0);
        game.Levels = sequence;
    }

    static ObjectSequence HiddenThing(string name, GameObject parent, float x, float y, bool clickable)
    {
        var go = Obj(name, parent, x, y);
        var kinds = new GameObject[hiddenKinds.Length];
        for (int k = 0; k < kinds.Length; k++) kinds[k] = clickable ? Box(hiddenKinds[k], go, 0, 0) : Sprite(hiddenKinds[k], go);
        var sequence = go.AddComponent<ObjectSequence>();
        sequence.children = kinds;
        sequence.setCurrentChildIndex(0);
        return sequence;
    }
}
