// Stand-in for DOTween (DG.Tweening): the two tweens the scripts use change the value over game
// time; a duration of 0 sets it at once.
using System;
using UnityEngine;

namespace DG.Tweening;

public static class ShortcutExtensions
{
    public static void DOColor(this SpriteRenderer target, Color endValue, float duration)
    {
        var start = target.color;
        Tween(duration, t => target.color = Color.Lerp(start, endValue, t));
    }

    public static void DOFade(this AudioSource target, float endValue, float duration)
    {
        var start = target.volume;
        Tween(duration, t => target.volume = start + (endValue - start) * t);
    }

    private static void Tween(float duration, Action<float> set)
    {
        double begin = Time.time;
        if (duration <= 0)
        {
            set(1);
            return;
        }
        Engine.AddTimer(() =>
        {
            float t = (float)Math.Min(1, (Time.time - begin) / duration);
            set(t);
            return t >= 1;
        });
    }
}
