using EduUtils.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>Seven places, four low (y -3) and three high (y 1.5), each one Tup's (tag tup) and one Pogo's (tag
    /// pogo) with a disabled collider and a hiding head; the popcorn at the bottom, the charge bar at the top, a
    /// clear black screen, and the target circle with its white circle, made last so that it is hit first.</summary>
    public static void CircleTarget()
    {
        Cam();
        var game = Obj("CircleTarget").AddComponent<CircleTarget>();
        game.goodFXsound = Clip("good");
        game.badFXsound = Clip("bad");
        game.clickFXsound = Clip("click", 0.2f);
        game.smileyEffect = Effect("smiley").gameObject;
        game.middle = Sprite("middle", null, 0, 4.5f);
        game.middle.transform.localScale = new Vector3(0, 1, 1);
        game.tup = ThrowPlaces("tup");
        game.pogo = ThrowPlaces("pogo");

        game.popcorn = Seq("popcorn", null, 0, -4.3f, 5, "kind");
        game.popcorn.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        var hits = game.popcorn.gameObject.AddComponent<PopcornCollision>();
        hits.effectPosition = Obj("effectPosition", game.popcorn.gameObject, 0, 2).transform;
        hits.smileyEffect = game.smileyEffect;
        hits.NextLvl = game;
        hits.blackScreen = Sprite("blackScreen");
        hits.blackScreen.transform.localScale = new Vector3(18, 10, 1);
        hits.blackScreen.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);

        game.targetCircle = Circle("targetCircle", null, 0, 0, 1);
        game.targetCircle.transform.localScale = Vector3.one * 0.2085925f;
        game.whiteCircle = Sprite("whiteCircle", game.targetCircle);
        game.whiteCircle.transform.localScale = Vector3.zero;
    }

    static ObjectSequence ThrowPlaces(string tag)
    {
        var places = Seq(tag, null, 0, 0, 7, "place");
        for (int k = 0; k < 7; k++)
        {
            var place = places.children[k];
            place.transform.localPosition = new Vector3(-6 + 2 * k, k % 2 == 0 ? -3 : 1.5f, 0);
            place.tag = tag;
            place.AddComponent<PolygonCollider2D>().enabled = false;
            Sprite("head", place, 0, 0.6f).AddComponent<HeadScript>();
        }
        return places;
    }
}
