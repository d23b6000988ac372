// Stand-in for the iTween animation library: each tween is a component on its target that moves,
// turns, scales, fades or counts a value linearly on game time, and sends onupdate and oncomplete
// with SendMessage.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutExpo, spring, punch }
    public enum LoopType { none, loop, pingPong }

    string kind;
    Hashtable args;
    float duration, elapsed, delay;
    LoopType loop;
    bool local, forward = true;
    Vector3 from3, to3;
    float fromF, toF;
    Renderer[] renderers;
    float[] startAlpha;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        // An odd number of arguments silently drops the last one in this stub, whereas iTween logs
        // an error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, "rotate", args);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
    public static void FadeTo(GameObject target, Hashtable args) => Launch(target, "fade", args);
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, "value", args);
    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        Vector3 end = target.transform.localScale;
        target.transform.localScale = scale;
        Launch(target, "scale", Hash("scale", end, "time", time));
    }
    public static void Stop()
    {
        foreach (var t in FindObjectsOfType<iTween>()) Destroy(t);
    }
    public static void Stop(GameObject target)
    {
        foreach (var t in target.GetComponents<iTween>()) Destroy(t);
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        // A new tween of the same kind replaces the running one, as iTween does.
        foreach (var old in target.GetComponents<iTween>().Where(t => t.kind == kind)) DestroyImmediate(old);
        var tw = target.AddComponent<iTween>();
        tw.kind = kind;
        tw.args = args;
        tw.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tw.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tw.local = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
        // Only time, delay, islocal and looptype are read here. Keys that iTween honours, such as
        // easetype, speed, ignoretimescale and onstart, have no effect in this stub.
        if (args.ContainsKey("looptype")) tw.loop = (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString(), true);
        tw.Begin();
    }

    void Begin()
    {
        var t = transform;
        switch (kind)
        {
            case "move":
                from3 = local ? t.localPosition : t.position;
                to3 = Target(args.ContainsKey("position") ? (Vector3)args["position"] : from3, from3);
                break;
            case "rotate":
                from3 = local ? t.localEulerAngles : t.eulerAngles;
                to3 = Target(args.ContainsKey("rotation") ? (Vector3)args["rotation"] : from3, from3);
                for (int i = 0; i < 3; i++) to3[i] = from3[i] + Mathf.Repeat(to3[i] - from3[i] + 180f, 360f) - 180f;
                break;
            case "scale":
                from3 = t.localScale;
                to3 = Target(args.ContainsKey("scale") ? (Vector3)args["scale"] : from3, from3);
                break;
            case "fade":
                renderers = GetComponentsInChildren<Renderer>(true);
                startAlpha = renderers.Select(r => r is SpriteRenderer s ? s.color.a : r.material.color.a).ToArray();
                toF = Convert.ToSingle(args.ContainsKey("amount") ? args["amount"] : args.ContainsKey("alpha") ? args["alpha"] : 0f);
                break;
            case "value":
                // A missing from or to counts as 0 here, because Convert.ToSingle of null gives 0.
                // iTween's ValueTo instead logs an error and starts no tween unless from, to and
                // onupdate are all given.
                fromF = Convert.ToSingle(args["from"]);
                toF = Convert.ToSingle(args["to"]);
                break;
        }
    }
    Vector3 Target(Vector3 v, Vector3 start)
    {
        for (int i = 0; i < 3; i++)
        {
            string k = "xyz"[i].ToString();
            v[i] = args.ContainsKey(k) ? Convert.ToSingle(args[k]) : (args.ContainsKey("position") || args.ContainsKey("rotation") || args.ContainsKey("scale") ? v[i] : start[i]);
        }
        return v;
    }

    void Update()
    {
        if (delay > 0) { delay -= Time.deltaTime; return; }
        elapsed += Time.deltaTime;
        float p = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
        Apply(forward ? p : 1f - p);
        Send("onupdate", kind == "value" ? (object)Mathf.Lerp(fromF, toF, forward ? p : 1f - p) : null);
        if (p < 1f) return;
        if (loop == LoopType.none)
        {
            Destroy(this);
            Send("oncomplete", args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null);
            return;
        }
        elapsed = 0;
        if (loop == LoopType.pingPong) forward = !forward;
    }

    void Apply(float p)
    {
        var t = transform;
        Vector3 v = from3 + (to3 - from3) * p;
        switch (kind)
        {
            case "move": if (local) t.localPosition = v; else t.position = v; break;
            case "rotate": if (local) t.localEulerAngles = v; else t.eulerAngles = v; break;
            case "scale": t.localScale = v; break;
            case "fade":
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] == null) continue;
                    float a = startAlpha[i] + (toF - startAlpha[i]) * p;
                    if (renderers[i] is SpriteRenderer s) s.color = new Color(s.color.r, s.color.g, s.color.b, a);
                    else { var c = renderers[i].material.color; renderers[i].material.color = new Color(c.r, c.g, c.b, a); }
                }
                break;
        }
    }

    void Send(string key, object value)
    {
        if (!args.ContainsKey(key)) return;
        var target = args[key + "target"] as GameObject ?? gameObject;
        if (value == null) target.SendMessage(args[key].ToString(), SendMessageOptions.DontRequireReceiver);
        else target.SendMessage(args[key].ToString(), value, SendMessageOptions.DontRequireReceiver);
    }
}
