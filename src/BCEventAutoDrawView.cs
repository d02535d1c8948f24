using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the milestones of a milestone event; OnClickAction gets the clicked milestone.
/// </summary>
public class BCEventAutoDrawView : MonoBehaviour
{
    public Action<BCEventMileStoneView> OnClickAction;
    public BCEventMileStoneView PrefabMileStone;
    public Transform Content;

    private readonly List<BCEventMileStoneView> _views = new List<BCEventMileStoneView>();

    /// <summary>
    /// One view per milestone, reused on the next call; with a tab, its notify badge shows while a
    /// milestone can be received.
    /// </summary>
    public void SetData(EventData data, BCEventTabView tab = null)
    {
        PrefabMileStone.gameObject.SetActive(false);
        foreach (var view in _views)
        {
            view.gameObject.SetActive(false);
        }
        for (int i = 0; i < data.MileStones.Count; i++)
        {
            if (i == _views.Count)
            {
                var view = Instantiate(PrefabMileStone, Content, false);
                view.OnClickAction = x =>
                {
                    if (OnClickAction != null)
                    {
                        OnClickAction(x);
                    }
                };
                _views.Add(view);
            }
            _views[i].gameObject.SetActive(true);
            _views[i].SetData(data.MileStones[i]);
        }
        if (tab != null)
        {
            tab.NotifyGo.SetActive(data.MileStones.Exists(x => x.Status == EnumMilestoneStatus.Active));
        }
    }
}
