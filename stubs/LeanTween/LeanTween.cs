// Stand-in for the LeanTween plug-in: value and moveY tweens, advanced each frame on game time by
// an object of its own.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    class Tween
    {
        public GameObject target;
        public Action<float> apply;
        public float from, to, duration, elapsed;
    }

    static readonly List<Tween> tweens = new List<Tween>();
    static LeanTween runner;

    static void Add(GameObject target, Action<float> apply, float from, float to, float duration)
    {
        if (!runner) runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        var tween = new Tween { target = target, apply = apply, from = from, to = to, duration = duration };
        tweens.Add(tween);
        if (duration <= 0f) Advance(tween);
    }

    static void Advance(Tween t)
    {
        t.elapsed += Time.deltaTime;
        float k = t.duration <= 0f ? 1f : Mathf.Clamp(t.elapsed / t.duration, 0f, 1f);
        t.apply(t.from + (t.to - t.from) * k);
        if (k >= 1f) tweens.Remove(t);
    }

    void Update()
    {
        foreach (Tween t in tweens.ToArray())
        {
            if (t.target) Advance(t);
            else tweens.Remove(t);
        }
    }

    public static void cancel(GameObject target) { tweens.RemoveAll(t => t.target == target); }

    /// <summary>
    /// Unlike LeanTween, which returns a descriptor for chaining further settings, these methods
    /// return nothing.
    /// </summary>
    public static void value(GameObject target, Action<float> callOnUpdate, float from, float to, float time)
    {
        Add(target, callOnUpdate, from, to, time);
    }

    public static void moveY(GameObject target, float to, float time)
    {
        Vector3 p = target.transform.position;
        Add(target, y => target.transform.position = new Vector3(target.transform.position.x, y, p.z), p.y, to, time);
    }
}
