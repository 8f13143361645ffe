// Stand-in for the LeanTween library: only the canvas-group fade the game uses. The alpha moves
// linearly over scaled time, advanced by a hidden GameObject's behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal CanvasGroup group;
    internal float from;
    internal float to;
    internal float time;
    internal float passed;
    internal Action onComplete;

    /// <summary>Runs once, when the tween ends.</summary>
    public LTDescr setOnComplete(Action _onComplete)
    {
        onComplete = _onComplete;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr alphaCanvas(CanvasGroup _group, float _to, float _time)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { group = _group, from = _group.alpha, to = _to, time = _time };
        runner.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            tween.passed += Time.deltaTime;
            tween.group.alpha = Mathf.Lerp(tween.from, tween.to, tween.passed / tween.time);
            if (tween.passed >= tween.time)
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
