// Stand-in for the LeanTween package: tweens that the frame loop advances, which really move,
// scale, rotate, fade and colour what they name or hand a value to a callback; delayed calls,
// delays, loops, cancel and the Lean… extension methods. Easing is linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    public float delay;
    internal GameObject target;
    internal bool hasTarget;
    internal float time, passed;
    internal Func<Action<float>> begin;
    internal Action<float> apply;
    internal Action onComplete;
    internal Action<float> onUpdate;
    /// <summary>
    /// Loops left: 0 none, -1 forever; a ping-pong loop is there and back.
    /// </summary>
    internal int loops;
    internal bool pingPong, back, done;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setLoopClamp()
    {
        pingPong = false;
        loops = -1;
        return this;
    }

    /// <summary>
    /// Goes there and back the given number of times; forever when it is zero or less.
    /// </summary>
    public LTDescr setLoopPingPong(int loops = 0)
    {
        pingPong = true;
        this.loops = loops > 0 ? loops : -1;
        return this;
    }

    /// <summary>
    /// Each easing setter here returns the tween unchanged, so every tween runs at linear progress.
    /// In LeanTween these setters choose the easing curve the progress follows.
    /// </summary>
    public LTDescr setEaseInBack() => this;
    public LTDescr setEaseInCubic() => this;
    public LTDescr setEaseOutCubic() => this;
    public LTDescr setEaseInOutCubic() => this;
    public LTDescr setEaseOutElastic() => this;
    public LTDescr setEaseInElastic() => this;
    public LTDescr setEaseOutBounce() => this;
    public LTDescr setEaseInSine() => this;
    public LTDescr setEaseOutSine() => this;
    public LTDescr setEaseInOutSine() => this;
    public LTDescr setEaseInQuad() => this;
    public LTDescr setEaseOutQuad() => this;
    public LTDescr setEaseOutCirc() => this;
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>
    /// Adds a tween on the target (null for none); begin runs when the delay is over, takes the
    /// start values and gives the function that applies a progress from 0 to 1.
    /// </summary>
    static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        LTDescr d = new LTDescr { target = target, hasTarget = target is not null, time = time, begin = begin };
        tweens.Add(d);
        return d;
    }

    static float Lerp(float from, float to, float p) => from + (to - from) * p;

    static Color WithAlpha(Color c, float a)
    {
        c.a = a;
        return c;
    }

    internal static void Step(float dt)
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.done) continue;
            if (d.hasTarget && d.target == null)
            {
                d.done = true;
                continue;
            }
            d.passed += dt;
            if (d.apply == null)
            {
                if (d.passed < d.delay - 0.0001f) continue;
                d.passed -= d.delay;
                d.apply = d.begin();
            }
            bool end = d.passed >= d.time - 0.0001f;
            float p = end ? 1 : d.passed / d.time;
            Engine.Guard(() => d.apply(d.back ? 1 - p : p));
            if (!end) continue;
            d.passed = Math.Max(0, d.passed - d.time);
            if (d.pingPong && !d.back)
            {
                d.back = true;
                continue;
            }
            d.back = false;
            if (d.loops > 0) d.loops--;
            if (d.loops != 0) continue;
            d.done = true;
            if (d.onComplete != null) Engine.Guard(d.onComplete);
        }
        tweens.RemoveAll(d => d.done);
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, delayTime, () => p => { }).setOnComplete(callback);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(gameObject, delayTime, () => p => { }).setOnComplete(callback);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = null;
        d = Add(gameObject, time, () => p => d.onUpdate?.Invoke(Lerp(from, to, p)));
        return d;
    }

    internal static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, () =>
        {
            Transform t = gameObject.transform;
            float from = t.position.x;
            return p => t.position = new Vector3(Lerp(from, to, p), t.position.y, t.position.z);
        });
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, () =>
        {
            Transform t = gameObject.transform;
            float from = t.position.y;
            return p => t.position = new Vector3(t.position.x, Lerp(from, to, p), t.position.z);
        });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, time, () =>
        {
            Transform t = gameObject.transform;
            Vector3 from = t.localPosition;
            return p => t.localPosition = from + (to - from) * p;
        });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, () =>
        {
            Transform t = gameObject.transform;
            float from = t.localPosition.y;
            return p => t.localPosition = new Vector3(t.localPosition.x, Lerp(from, to, p), t.localPosition.z);
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, time, () =>
        {
            Transform t = gameObject.transform;
            Vector3 from = t.localScale;
            return p => t.localScale = from + (to - from) * p;
        });
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, () =>
        {
            Transform t = gameObject.transform;
            float from = t.eulerAngles.y;
            return p => t.eulerAngles = new Vector3(t.eulerAngles.x, Lerp(from, to, p), t.eulerAngles.z);
        });
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, () =>
        {
            Transform t = gameObject.transform;
            float from = t.eulerAngles.z;
            return p => t.eulerAngles = new Vector3(t.eulerAngles.x, t.eulerAngles.y, Lerp(from, to, p));
        });
    }

    /// <summary>
    /// Fades the object's SpriteRenderer, every Graphic on it and its children, and its CanvasGroup.
    /// </summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, () =>
        {
            SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
            Graphic[] graphics = gameObject.GetComponentsInChildren<Graphic>(true);
            CanvasGroup group = gameObject.GetComponent<CanvasGroup>();
            float from = sprite != null ? sprite.color.a : graphics.Length > 0 ? graphics[0].color.a : group != null ? group.alpha : 1;
            return p =>
            {
                float a = Lerp(from, to, p);
                if (sprite != null) sprite.color = WithAlpha(sprite.color, a);
                foreach (Graphic graphic in graphics) graphic.color = WithAlpha(graphic.color, a);
                if (group != null) group.alpha = a;
            };
        });
    }

    /// <summary>
    /// Tints the object's SpriteRenderer, or else its Graphic.
    /// </summary>
    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        return Add(gameObject, time, () =>
        {
            SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
            Graphic graphic = gameObject.GetComponent<Graphic>();
            Color from = sprite != null ? sprite.color : graphic != null ? graphic.color : to;
            return p =>
            {
                Color c = new Color(Lerp(from.r, to.r, p), Lerp(from.g, to.g, p), Lerp(from.b, to.b, p), Lerp(from.a, to.a, p));
                if (sprite != null) sprite.color = c;
                else if (graphic != null) graphic.color = c;
            };
        });
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens)
            if (ReferenceEquals(d.target, gameObject)) d.done = true;
        tweens.RemoveAll(d => d.done);
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(d => !d.done && ReferenceEquals(d.target, gameObject) && d.target != null);
    }
}

public static class LeanTweenExtensions
{
    public static LTDescr LeanScale(this GameObject gameObject, Vector3 to, float time) => LeanTween.scale(gameObject, to, time);
    public static LTDescr LeanScale(this Transform transform, Vector3 to, float time) => LeanTween.scale(transform.gameObject, to, time);
    public static LTDescr LeanRotateZ(this Transform transform, float to, float time) => LeanTween.rotateZ(transform.gameObject, to, time);
    public static LTDescr LeanMoveX(this Transform transform, float to, float time) => LeanTween.moveX(transform.gameObject, to, time);
    public static LTDescr LeanMoveY(this Transform transform, float to, float time) => LeanTween.moveY(transform.gameObject, to, time);
    public static LTDescr LeanMoveLocalY(this Transform transform, float to, float time) => LeanTween.moveLocalY(transform.gameObject, to, time);
    public static bool LeanIsTweening(this GameObject gameObject) => LeanTween.isTweening(gameObject);
    public static void LeanCancel(this GameObject gameObject) => LeanTween.cancel(gameObject);
}
