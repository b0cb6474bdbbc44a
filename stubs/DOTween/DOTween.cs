// Stand-in for DOTween (DG.Tweening): tweens that move their value over the engine's simulated time
// (Host.Tick, Time.deltaTime), then call OnComplete; a tween whose target was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening;

/// <summary>
/// Only Linear and OutQuad exist here, while DOTween's Ease offers many more curves; OutQuad is the
/// default in both.
/// </summary>
public enum Ease { Linear, OutQuad }

public delegate void TweenCallback();

public class Tween
{
    internal object target;
    internal float duration, elapsed;
    internal Ease ease = Ease.OutQuad;
    internal Action<float> apply;
    internal TweenCallback onComplete;

    public Tween SetEase(Ease ease)
    {
        this.ease = ease;
        return this;
    }

    public Tween SetTarget(object target)
    {
        this.target = target;
        return this;
    }

    public Tween OnComplete(TweenCallback action)
    {
        onComplete = action;
        return this;
    }

    internal float Eased(float t) => ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t);
}

public static class DOTween
{
    static readonly List<Tween> tweens = new List<Tween>();

    static DOTween()
    {
        Host.Tick += Update;
    }

    internal static Tween Add(object target, float duration, Action<float> apply)
    {
        var t = new Tween { target = target, duration = duration, apply = apply };
        tweens.Add(t);
        return t;
    }

    public static Tween To(Func<double> getter, Action<double> setter, double endValue, float duration)
    {
        double start = getter();
        return Add(null, duration, p => setter(start + (endValue - start) * p));
    }

    public static bool IsTweening(object targetOrId) => tweens.Exists(t => Equals(t.target, targetOrId));

    /// <summary>
    /// This removes tweens without calling OnComplete, as DOTween does by default, but it has no
    /// complete argument for finishing them first.
    /// </summary>
    public static int Kill(object targetOrId) => tweens.RemoveAll(t => Equals(t.target, targetOrId));

    static void Update()
    {
        foreach (Tween t in tweens.ToArray())
        {
            if (!tweens.Contains(t))
            {
                continue;
            }
            if (t.target is UnityEngine.Object o && o == null)
            {
                tweens.Remove(t);
                continue;
            }
            t.elapsed += Time.deltaTime;
            bool done = t.elapsed >= t.duration;
            t.apply(done ? 1 : t.Eased(t.elapsed / t.duration));
            if (done)
            {
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }
}

public static class ShortcutExtensions
{
    static float Lerp(float a, float b, float p) => a + (b - a) * p;

    public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
    {
        float start = target.alpha;
        return DOTween.Add(target, duration, p => target.alpha = Lerp(start, endValue, p));
    }

    public static Tween DOFillAmount(this Image target, float endValue, float duration)
    {
        float start = target.fillAmount;
        return DOTween.Add(target, duration, p => target.fillAmount = Lerp(start, endValue, p));
    }

    public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
    {
        float start = target.localPosition.y;
        return DOTween.Add(target, duration, p =>
        {
            Vector3 v = target.localPosition;
            float y = Lerp(start, endValue, p);
            target.localPosition = new Vector3(v.x, snapping ? MathF.Round(y) : y, v.z);
        });
    }

    // moves to endValue while rising and falling numJumps times, each arc jumpPower high
    public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
    {
        Vector3 s = target.position;
        return DOTween.Add(target, duration, p =>
        {
            float q = p * numJumps % 1;
            var v = new Vector3(Lerp(s.x, endValue.x, p), Lerp(s.y, endValue.y, p) + jumpPower * 4 * q * (1 - q), Lerp(s.z, endValue.z, p));
            target.position = snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        });
    }

    public static int DOKill(this Component target) => DOTween.Kill(target);
}
