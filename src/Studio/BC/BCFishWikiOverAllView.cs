/*
 * Hides the popup registered as "FishWikiView_new" when the close button, wired in Start, is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
  public class BCFishWikiOverAllView : MonoBehaviour
  {
    public Button CloseButton;

    void Start()
    {
      BCUtils.AddClickListener(CloseButton, "FishWiki New", OnCloseButtonClick);
    }

    public void OnCloseButtonClick()
    {
      BCViewHelper.Api.PopupNotify.Hide("FishWikiView_new");
    }
  }
}
