/*
 * Provides a tab button that passes itself to OnClickAction when clicked, so the owner can read
 * its Type; it also toggles a selected marker and an optional notify badge.
 */
using System;
using WELRALIX.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
	public class BCTabView : MonoBehaviour
	{
		public EnumFeature Type;
		public GameObject goSelected;
		public Text txtName;

		public Action<BCTabView> OnClickAction;
		public BCNotifyInstance Notify;
		public Button TabButton;
		public GameObject QuestNotify;

        private void Awake()
        {
			// Without a TabButton no listener is added, though OnClickMe can still be called
			// directly.
			if(TabButton != null)
			{
				BCUtils.AddClickListener(TabButton, "TabView", OnClickMe);
			}
        }

        public void OnClickMe()
        {
            if (OnClickAction != null)
            {
                OnClickAction(this);
            }
        }

		public void EnableNotify(bool isEnable)
		{
			if(Notify != null)
			{
				Notify.EnableCondition(isEnable);
			}
		}

		public void EnableSelected(bool isEnable)
		{
			goSelected.gameObject.SetActive(isEnable);
		}
    }
}
