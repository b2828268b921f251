// Stand-in for the LeanTween tweening library: a small working replacement with the one tween the
// game uses, moveLocalY, on scaled time unless setIgnoreTimeScale(true), and the easeInOutCirc curve.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    easeInOutCirc
}

public class LTDescr
{
    internal GameObject target;
    internal float from, to, time, elapsed;
    internal LeanTweenType? ease;
    internal bool ignoreTimeScale;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        ignoreTimeScale = useUnScaledTime;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween instance;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>
    /// Only moveLocalY exists here, with setEase taking easeInOutCirc alone and setIgnoreTimeScale;
    /// the real LeanTween offers many more tweens, eases and options.
    /// </summary>
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        if (instance == null)
        {
            GameObject holder = new GameObject("~LeanTween");
            DontDestroyOnLoad(holder);
            instance = holder.AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { target = gameObject, from = gameObject.transform.localPosition.y, to = to, time = time };
        instance.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            tween.elapsed += tween.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = Math.Min(tween.elapsed / tween.time, 1);
            if (tween.ease == LeanTweenType.easeInOutCirc)
            {
                t = t < 0.5f ? (1 - MathF.Sqrt(1 - 4 * t * t)) / 2 : (1 + MathF.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t))) / 2;
            }
            if (tween.target)
            {
                tween.target.transform.localPosition.y = tween.from + (tween.to - tween.from) * t;
            }
            if (!tween.target || tween.elapsed >= tween.time)
            {
                tweens.Remove(tween);
            }
        }
    }
}
