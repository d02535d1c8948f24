// Stand-in for LTDescr (LeanTween): one tween, with its id and the callbacks the game sets.
using System;
using UnityEngine;

public class LTDescr
{
    public bool destroyOnComplete;

    private readonly GameObject target;
    private readonly bool hasTarget;
    private readonly float time;
    private readonly float from;
    private readonly float to;
    private readonly Action<float> apply;
    private float passed;
    private Action<float> onUpdate;
    private Action onComplete;
    private Action<object> onCompleteObject;

    internal LTDescr(int id, GameObject target, float time, float from, float to, Action<float> apply)
    {
        this.id = id;
        this.target = target;
        hasTarget = target != null;
        this.time = time;
        this.from = from;
        this.to = to;
        this.apply = apply;
    }

    public int id { get; }

    internal bool Lost => hasTarget && target == null;

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        onCompleteObject = onComplete;
        return this;
    }

    // Advances by dt seconds and applies the value; true once the tween has reached its end.
    internal bool Step(float dt)
    {
        passed += dt;
        var t = time > 0f ? Mathf.Min(1f, passed / time) : 1f;
        var value = from + (to - from) * t;
        apply?.Invoke(value);
        onUpdate?.Invoke(value);
        return t >= 1f;
    }

    internal void Complete()
    {
        onComplete?.Invoke();
        // Gets null, where LeanTween passes the value given to setOnCompleteParam, which this stub
        // lacks.
        onCompleteObject?.Invoke(null);
        if (destroyOnComplete && target != null)
        {
            UnityEngine.Object.Destroy(target);
        }
    }
}
