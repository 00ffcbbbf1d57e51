// Stand-in for the LeanTween plug-in, not rebuilt: move, scaleY and alpha tweens advanced each
// frame in scaled time by an updater object kept across scenes, with the eases the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeInCubic
}

public class LTDescr
{
    internal GameObject target;
    internal float duration;
    internal double start;
    internal Action<float> apply;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween updater;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.position;
        return Add(gameObject, time, t => gameObject.transform.position = from + (to - from) * t);
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        float from = gameObject.transform.localScale.y;
        return Add(gameObject, time, t =>
        {
            Vector3 scale = gameObject.transform.localScale;
            gameObject.transform.localScale = new Vector3(scale.x, from + (to - from) * t, scale.z);
        });
    }

    // Fades the alpha of the object's SpriteRenderer colour.
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        float from = sprite.color.a;
        return Add(gameObject, time, t =>
        {
            Color color = sprite.color;
            sprite.color = new Color(color.r, color.g, color.b, from + (to - from) * t);
        });
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(d => d.target == gameObject);
    }

    static LTDescr Add(GameObject gameObject, float time, Action<float> apply)
    {
        if (updater == null)
        {
            GameObject holder = new GameObject("LeanTween");
            DontDestroyOnLoad(holder);
            updater = holder.AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { target = gameObject, duration = time, start = Time.time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    // A tween whose object was destroyed is dropped; a finished one calls its completion action.
    void Update()
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            if (!tweens.Contains(tween))
            {
                continue;
            }
            float t = (float)Math.Min(1, (Time.time - tween.start) / tween.duration);
            tween.apply(tween.ease == LeanTweenType.easeInCubic ? t * t * t : t);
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
