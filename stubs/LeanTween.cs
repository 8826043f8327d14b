// Stand-in for the LeanTween tweening asset: a small working replacement written from this
// project's calls, not the asset's code. Tweens run on Time.deltaTime from a hidden object kept
// across scenes; a tween whose object is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only three easing types exist in this stub, where LeanTween's own enum has many more; Step eases
/// easeOutQuad and easeOutExpo and treats linear as plain interpolation.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad, easeOutExpo }

public class LTDescr
{
    internal GameObject owner;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal float time, delay, speed, elapsed;
    internal bool hasFrom, started;
    internal LeanTweenType ease;
    internal int loop; // 0 once, 1 starts over, 2 back and forth
    internal Action onComplete;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setFrom(float from) { this.from = new Vector3(from, 0, 0); hasFrom = true; return this; }
    /// <summary>The time becomes the distance over this speed.</summary>
    public LTDescr setSpeed(float speed) { this.speed = speed; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setLoopClamp() { loop = 1; return this; }
    public LTDescr setLoopPingPong() { loop = 2; return this; }

    /// <summary>Advances the tween; false once it has ended.</summary>
    internal bool Step(float deltaTime)
    {
        elapsed += deltaTime;
        if (elapsed < delay) return true;
        if (!started)
        {
            started = true;
            if (!hasFrom) from = get();
            if (speed > 0) time = (to - from).magnitude / speed;
        }
        float t = time <= 0 ? 1 : Math.Min(1, (elapsed - delay) / time);
        float eased = ease == LeanTweenType.easeOutQuad ? t * (2 - t) : ease == LeanTweenType.easeOutExpo ? (t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t)) : t;
        set(from + (to - from) * eased);
        if (t < 1) return true;
        if (loop == 0) return false;
        if (loop == 2) { Vector3 end = from; from = to; to = end; }
        elapsed = delay;
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static GameObject runner;

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, to, time, () => new Vector3(t.localPosition.z, 0, 0), v => t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, v.x));
    }

    /// <summary>Moves anchoredPosition.y.</summary>
    public static LTDescr moveY(RectTransform rect, float to, float time) =>
        Add(rect.gameObject, to, time, () => new Vector3(rect.anchoredPosition.y, 0, 0), v => rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, v.x));

    /// <summary>Fades the Image on the object.</summary>
    public static LTDescr alpha(RectTransform rect, float to, float time)
    {
        Image image = rect.GetComponent<Image>();
        return Add(rect.gameObject, to, time, () => new Vector3(image.color.a, 0, 0), v => image.color = new Color(image.color.r, image.color.g, image.color.b, v.x));
    }

    /// <summary>Turns about Z to the angle in degrees.</summary>
    public static LTDescr rotate(RectTransform rect, float to, float time) =>
        Add(rect.gameObject, to, time, () => new Vector3((float)(2 * Math.Atan2(rect.rotation.z, rect.rotation.w) * 180 / Math.PI), 0, 0), v => rect.rotation = Quaternion.Euler(0, 0, v.x));

    public static LTDescr scale(RectTransform rect, Vector3 to, float time)
    {
        LTDescr tween = Add(rect.gameObject, 0, time, () => rect.localScale, v => rect.localScale = v);
        tween.to = to;
        return tween;
    }

    static LTDescr Add(GameObject owner, float to, float time, Func<Vector3> get, Action<Vector3> set)
    {
        if (runner == null)
        {
            runner = new GameObject("~LeanTween");
            runner.AddComponent<Runner>();
            UnityEngine.Object.DontDestroyOnLoad(runner);
        }
        LTDescr tween = new LTDescr { owner = owner, to = new Vector3(to, 0, 0), time = time, get = get, set = set };
        tweens.Add(tween);
        return tween;
    }

    class Runner : MonoBehaviour
    {
        void Update()
        {
            foreach (LTDescr tween in tweens.ToArray())
                if (tween.owner.destroyed) tweens.Remove(tween);
                else if (!tween.Step(Time.deltaTime))
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
        }
    }
}
