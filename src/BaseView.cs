using UnityEngine;

/// <summary>
/// Base of the popup views shown by BCViewHelper's layers. The layer calls OnTransitionInComplete
/// once the view is shown and the caller's onShown callback has run.
/// </summary>
public abstract class BaseView : MonoBehaviour
{
    public CanvasGroup CanvGroup;

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public virtual void OnBackFunction()
    {
    }

    public virtual void OnTransitionInComplete()
    {
    }

    public virtual void OnPreloadComplete()
    {
    }
}
