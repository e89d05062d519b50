// Stand-in for LeanTween, the tweening library (no registry serves it): scale, move, moveLocalY and
// rotate move their target over the time given, frame by frame, run by a hidden object kept
// across scenes. rotate turns BY the given degrees about z; cancel stops an object's tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal Component target;
    internal float time, elapsed;
    internal Action<float> apply;
    internal Action onComplete;
    internal bool bounce;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setEaseOutBounce()
    {
        bounce = true;
        return this;
    }

    /// <summary>The share of the way done at t (0..1), bouncing when asked.</summary>
    internal float Ease(float t)
    {
        if (!bounce)
        {
            return t;
        }
        const float k = 7.5625f, d = 2.75f;
        if (t < 1 / d)
        {
            return k * t * t;
        }
        if (t < 2 / d)
        {
            t -= 1.5f / d;
            return k * t * t + 0.75f;
        }
        if (t < 2.5f / d)
        {
            t -= 2.25f / d;
            return k * t * t + 0.9375f;
        }
        t -= 2.625f / d;
        return k * t * t + 0.984375f;
    }
}

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        Vector3 from = rectTrans.localScale;
        return Add(rectTrans, time, t => rectTrans.localScale = Vector3.LerpUnclamped(from, to, t));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        Vector3 from = transform.position;
        return Add(transform, time, t => transform.position = Vector3.LerpUnclamped(from, to, t));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform transform = gameObject.transform;
        float from = transform.localPosition.y;
        return Add(transform, time, t =>
        {
            Vector3 local = transform.localPosition;
            transform.localPosition = new Vector3(local.x, from + (to - from) * t, local.z);
        });
    }

    public static LTDescr rotate(RectTransform rectTrans, float to, float time)
    {
        float turned = 0;
        return Add(rectTrans, time, t =>
        {
            rectTrans.Rotate(Vector3.forward, to * t - turned);
            turned = to * t;
        });
    }

    /// <summary>Stops every tween on the object, without calling their onComplete.</summary>
    public static void cancel(GameObject gameObject)
    {
        if (runner)
        {
            runner.tweens.RemoveAll(tween => tween.target && tween.target.gameObject == gameObject);
        }
    }

    private static LTDescr Add(Component target, float time, Action<float> apply)
    {
        if (!runner)
        {
            GameObject hidden = new GameObject("LeanTween") { hidden = true };
            DontDestroyOnLoad(hidden);
            runner = hidden.AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { target = target, time = time, apply = apply };
        runner.tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tween.target)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            float t = tween.time <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.time);
            tween.apply(tween.Ease(t));
            if (t >= 1)
            {
                tweens.Remove(tween);
                if (tween.onComplete != null)
                {
                    tween.onComplete();
                }
            }
        }
    }
}
