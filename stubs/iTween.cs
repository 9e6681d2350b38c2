// Stand-in for the iTween animation asset: ValueTo, ScaleFrom and MoveTo tween on the stand-in engine's frames,
// with the linear, easeInQuad and easeOutElastic easings.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    Action<float> apply;
    Func<float, float> ease;
    float time, delay, run;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    static float Get(Hashtable hash, string key, float otherwise) => hash.ContainsKey(key) ? Convert.ToSingle(hash[key]) : otherwise;

    static void Tween(GameObject target, Hashtable hash, Action<float> apply)
    {
        var t = target.AddComponent<iTween>();
        t.apply = apply;
        t.time = Get(hash, "time", 1);
        t.delay = Get(hash, "delay", 0);
        switch ((hash["easetype"] + "").ToLower())
        {
            case "easeinquad": t.ease = k => k * k; break;
            case "easeoutelastic": t.ease = k => k >= 1 ? 1 : (float)(Math.Pow(2, -10 * k) * Math.Sin((k * 10 - 0.75) * 2 * Math.PI / 3) + 1); break;
            // Any other or missing easetype is linear here, while iTween defaults to easeOutExpo
            // and has many more easings.
            default: t.ease = k => k; break;
        }
    }

    void Update()
    {
        if (apply == null || (run += Time.step) < delay) return;
        float k = Math.Min(1, (run - delay) / time);
        apply(ease(k));
        // A finished tween keeps its component and calls no oncomplete, unlike iTween, which
        // destroys itself and calls oncomplete.
        if (k >= 1) apply = null;
    }

    public static void ValueTo(GameObject target, Hashtable hash)
    {
        float from = Get(hash, "from", 0), to = Get(hash, "to", 1);
        Tween(target, hash, e => target.SendMessage((string)hash["onupdate"], from + (to - from) * e));
    }

    public static void ScaleFrom(GameObject target, Hashtable hash)
    {
        Vector3 end = target.transform.localScale;
        Vector3 start = hash.ContainsKey("scale") ? (Vector3)hash["scale"] : new Vector3(Get(hash, "x", end.x), Get(hash, "y", end.y), end.z);
        target.transform.localScale = start;
        Tween(target, hash, e => target.transform.localScale = start + (end - start) * e);
    }

    public static void MoveTo(GameObject target, Hashtable hash)
    {
        Vector3 start = target.transform.position;
        Vector3 end = new Vector3(Get(hash, "x", start.x), Get(hash, "y", start.y), start.z);
        Tween(target, hash, e => target.transform.position = start + (end - start) * e);
    }
}
