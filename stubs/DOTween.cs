// Stand-in for DOTween (DG.Tweening): the two tweens the scripts use change the value over game
// time from their first update; a duration of 0 sets it at once.
using System;
using UnityEngine;

namespace DG.Tweening;

public static class ShortcutExtensions
{
    public static void DOColor(this SpriteRenderer target, Color endValue, float duration) =>
        Tween(duration, () =>
        {
            var start = target.color;
            return t => target.color = Color.Lerp(start, endValue, t);
        });

    public static void DOFade(this AudioSource target, float endValue, float duration) =>
        Tween(duration, () =>
        {
            var start = target.volume;
            return t => target.volume = start + (endValue - start) * t;
        });

    /// <summary>As DOTween, a tween takes its start value at its first update, in the next frame.</summary>
    private static void Tween(float duration, Func<Action<float>> startup)
    {
        if (duration <= 0)
        {
            startup()(1);
            return;
        }
        double begin = Time.time;
        Action<float> set = null;
        Engine.AddTimer(() =>
        {
            set ??= startup();
            float t = (float)Math.Min(1, (Time.time - begin) / duration);
            set(t);
            return t >= 1;
        });
    }
}
