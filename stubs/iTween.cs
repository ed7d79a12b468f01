// Stand-in for the iTween tween library (not the real library): MoveBy moves the object by the
// given amount over its time with the named easing, then sends "oncomplete" to its target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount, moved;
    float time = 1, elapsed;
    string easeType, oncomplete;
    GameObject oncompletetarget;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        var t = target.AddComponent<iTween>();
        Func<string, float> get = k => args.ContainsKey(k) ? Convert.ToSingle(args[k]) : 0;
        t.amount = new Vector3(get("x"), get("y"), get("z"));
        if (args.ContainsKey("time")) t.time = get("time");
        t.easeType = args["easeType"] as string;
        t.oncomplete = args["oncomplete"] as string;
        t.oncompletetarget = (args["oncompletetarget"] as GameObject) ?? target;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = Mathf.Clamp01(elapsed / time);
        if (easeType == "easeOutSine") k = Mathf.Sin(k * Mathf.PI / 2);
        transform.Translate(amount * k - moved);
        moved = amount * k;
        if (elapsed < time) return;
        Destroy(this);
        if (oncomplete != null) oncompletetarget.SendMessage(oncomplete);
    }
}
