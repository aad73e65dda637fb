using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>31 jars in rows of eight, scaled to 0 until the game shows them; each an ObjectSequence of three jar
    /// types whose children are sequences of fill states (0 empty, 1..3 full).</summary>
    public static void JarsCalc()
    {
        Cam();
        var jars = new EduUtils.Visual.ObjectSequence[31];
        var shelf = Obj("Jars");
        for (int i = 0; i < jars.Length; i++)
        {
            var jar = Obj("Jar" + i, shelf, -7 + 2 * (i % 8), 3 - 2 * (i / 8));
            var types = new GameObject[3];
            for (int k = 0; k < 3; k++) types[k] = Seq("type" + k, jar, 0, 0, 4, "fill").gameObject;
            jars[i] = jar.AddComponent<EduUtils.Visual.ObjectSequence>();
            jars[i].children = types;
            jars[i].setCurrentChildIndex(0);
            jar.transform.localScale = Vector3.zero;
        }
        Obj("JarsCalc").AddComponent<JarsCalc>().jars = jars;
    }
}
