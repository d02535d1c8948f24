using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One layer of BCViewHelper. Show loads a view prefab by name through BCResource once and keeps
/// the view: Hide deactivates it and the next Show activates the same object again.
/// </summary>
public class BCViewLayer : MonoBehaviour
{
    private readonly Dictionary<string, GameObject> _views = new Dictionary<string, GameObject>();
    private readonly HashSet<string> _uncachedViews = new HashSet<string>();
    private readonly HashSet<GameObject> _hidingViews = new HashSet<GameObject>();

    /// <summary>
    /// Shows the view, calls onShown with it, then the view's OnTransitionInComplete one frame
    /// later, as the engine completes a transition after its caller (e.g. a reply callback) has
    /// returned. parent puts the view elsewhere than under this layer; isSetLastSibling puts it in
    /// front of its siblings; isHideOthers hides the layer's other views first; a view shown with
    /// isCache false is destroyed when hidden.
    /// </summary>
    public void Show(string viewName, Action<GameObject> onShown = null, bool isTransition = false, Transform parent = null, bool isSetLastSibling = true, bool isHideOthers = false, bool isCache = true)
    {
        if (isHideOthers)
        {
            foreach (var otherName in _views.Keys.Where(x => x != viewName).ToList())
            {
                Hide(otherName, false);
            }
        }

        if (isCache)
        {
            _uncachedViews.Remove(viewName);
        }
        else
        {
            _uncachedViews.Add(viewName);
        }

        GameObject view;
        if (_views.TryGetValue(viewName, out view) && view != null)
        {
            Open(view, onShown, parent, isSetLastSibling);
            return;
        }

        BCViewHelper.Api.StartCoroutine(BCResource.Api.LoadPrefab(viewName, (prefab) =>
        {
            view = Instantiate(prefab, parent != null ? parent : transform, false);
            view.name = viewName;
            _views[viewName] = view;
            Open(view, onShown, parent, isSetLastSibling);
        }));
    }

    /// <summary>
    /// Hides the view, one frame later with isTransition unless it is shown again meanwhile;
    /// isDestroy destroys it instead of keeping it for the next Show.
    /// </summary>
    public void Hide(string viewName, bool isTransition = true, bool isDestroy = false)
    {
        GameObject view;
        if (!_views.TryGetValue(viewName, out view))
        {
            return;
        }

        if (isDestroy || _uncachedViews.Contains(viewName))
        {
            _views.Remove(viewName);
            Destroy(view);
        }
        else if (isTransition)
        {
            _hidingViews.Add(view);
            BCViewHelper.Api.StartCoroutine(NextFrame(() =>
            {
                if (_hidingViews.Remove(view) && view != null)
                {
                    view.SetActive(false);
                }
            }));
        }
        else if (view != null)
        {
            view.SetActive(false);
        }
    }

    public void HideAll(bool isTransition)
    {
        foreach (var viewName in _views.Keys.ToList())
        {
            Hide(viewName, isTransition);
        }
    }

    private void Open(GameObject view, Action<GameObject> onShown, Transform parent, bool isSetLastSibling)
    {
        _hidingViews.Remove(view);
        view.transform.SetParent(parent != null ? parent : transform, false);
        if (isSetLastSibling)
        {
            view.transform.SetAsLastSibling();
        }
        view.SetActive(true);
        if (onShown != null)
        {
            onShown(view);
        }

        BCViewHelper.Api.StartCoroutine(NextFrame(() => TransitionIn(view)));
    }

    private static void TransitionIn(GameObject view)
    {
        var baseView = view != null && view.activeInHierarchy ? view.GetComponent<BaseView>() : null;
        if (baseView != null)
        {
            baseView.OnTransitionInComplete();
        }
    }

    private static IEnumerator NextFrame(Action action)
    {
        yield return null;
        action();
    }
}
