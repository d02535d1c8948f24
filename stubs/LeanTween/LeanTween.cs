// Stand-in for LeanTween: a small tween runner; its hidden object's Update advances every tween each frame, linearly.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private static int lastId;

    private readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, delayTime, 0f, 1f, null).setOnComplete(callback);
    }

    public static LTDescr value(float from, float to, float time)
    {
        return Add(null, time, from, to, null);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, from, to, callOnUpdate);
    }

    public static LTDescr move(GameObject gameObject, Vector2 to, float time)
    {
        var tr = gameObject.transform;
        var from = tr.position;
        var end = new Vector3(to.x, to.y, from.z);
        return Add(gameObject, time, 0f, 1f, t => tr.position = from + (end - from) * t);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, tr.localPosition.y, to, y =>
        {
            var p = tr.localPosition;
            tr.localPosition = new Vector3(p.x, y, p.z);
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform;
        var from = tr.localScale;
        return Add(gameObject, time, 0f, 1f, t => tr.localScale = from + (to - from) * t);
    }

    public static void cancel(int uniqueId)
    {
        if (runner != null)
        {
            runner.tweens.RemoveAll(d => d.id == uniqueId);
        }
    }

    private static LTDescr Add(GameObject target, float time, float from, float to, Action<float> apply)
    {
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        var d = new LTDescr(++lastId, target, time, from, to, apply);
        runner.tweens.Add(d);
        return d;
    }

    private void Update()
    {
        foreach (var d in tweens.ToArray())
        {
            // Skips tweens cancelled by an earlier callback this frame; a tween on a destroyed object just ends.
            if (tweens.Contains(d) && (d.Lost || d.Step(Time.deltaTime)))
            {
                tweens.Remove(d);
                if (!d.Lost)
                {
                    d.Complete();
                }
            }
        }
    }
}
