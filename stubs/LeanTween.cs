// Stand-in for the LeanTween tweening library: move and scale bring the object to the target over
// the given time, run by a runner object in the frame loop; the ease is taken but not shaped.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    easeInOutBack,
    easeOutBack
}

public class LTDescr
{
    internal Action<float> apply;
    internal float duration, passed;

    public LTDescr setEase(LeanTweenType ease)
    {
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        Vector3 from = new Vector3(rectTrans.anchoredPosition.x, rectTrans.anchoredPosition.y);
        return add(time, t => rectTrans.anchoredPosition = from + (to - from) * t);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.localScale;
        return add(time, t => gameObject.transform.localScale = from + (to - from) * t);
    }

    static LTDescr add(float time, Action<float> apply)
    {
        if (!FindObjectOfType<LeanTween>())
        {
            GameObject runner = new GameObject("~LeanTween");
            DontDestroyOnLoad(runner);
            runner.AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { apply = apply, duration = time };
        tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            tween.passed += Time.deltaTime;
            tween.apply(Math.Min(1, tween.passed / tween.duration));
            if (tween.passed >= tween.duration)
                tweens.Remove(tween);
        }
    }
}
