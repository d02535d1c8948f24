/*
 * Each time this fish encyclopedia popup is enabled, it rebuilds its list from the cached wiki
 * config, keeps only entries marked for the wiki, sorts them and shows the first. SetData fills
 * the name, payout range, position and description, then loads the fish's 3D prefab asynchronously
 * into the container. The next and previous buttons step through the list and wrap around at
 * either end. The _isLoading flag is shared by SetData, the load callback and a two-second
 * coroutine. It makes SetData ignore requests while a prefab load is pending, so fast clicks are
 * dropped rather than queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
  public class BCFishWikiView : BaseView
  {
    #region Public fields

    public Single Height;
    public Single Width;
    public Text2 txtName;
    public Text txtOrder;
    public Text txtGold;
    public Text2 txtDesc;
    public Button btnNext;
    public Button btnPrevious;
    public RectTransform fishContainer;

    #endregion Public fields

    #region Private fields

    private GameObject goFish;
    private Boolean _isLoading;
    private List<FishWikiData> _items;
    private FishWikiData currentFish;

    #endregion Private fields

    #region Properties

    /// <summary>
    /// Created on first access, so callers never see null.
    /// </summary>
    List<FishWikiData> items
    {
      get
      {
        if (_items == null)
        {
          _items = new List<FishWikiData>();
        }
        return _items;
      }
    }

    #endregion Properties

    #region Unity methods

    private void Awake()
    {
      BCUtils.AddClickListener(btnNext, GetType().Name, OnClickNext);
      BCUtils.AddClickListener(btnPrevious, GetType().Name, OnClickPrevious);
    }

    public void OnEnable()
    {
      _isLoading = false;
      // Rebuilt on every enable, so config changes show up the next time the view opens.
      items.Clear();
      items.AddRange(BCCache.Api.DataConfig.FishWiki.Values);
      items.RemoveAll(x => !x.ShowInWiki);
      // Sorts by Order and breaks ties by FishKind. Orders 3, 1, 1 with kinds 7, 9, 4 end up as
      // (1,4), (1,9), (3,7).
      items.Sort((a, b) =>
      {
        if (a.Order.Equals(b.Order))
        {
          return a.FishKind.CompareTo(b.FishKind);
        }
        return a.Order.CompareTo(b.Order);
      });
      // If no entry is marked ShowInWiki, the list is empty and reading items[0] throws.
      SetData(items[0]);
    }

    #endregion Unity methods

    #region Private methods
    void SetData(FishWikiData data)
    {
      // While a load is pending this call does nothing; the requested fish is not shown later.
      if (!_isLoading)
      {
        _isLoading = true;
        BCViewHelper.Api.ShowLoading();
        // After two seconds the coroutine hides the loading indicator if the load is still
        // running. It leaves _isLoading set, so SetData stays blocked until the load callback
        // runs.
        StartCoroutine(FishLoadingBugDestroyer());
        Height = data.Size.y;
        Width = data.Size.x;
        currentFish = data;
        this.txtName.SetLocalize("ID_GUI_FISH_NAME_" + data.FishKind);
        txtGold.text = LanguageManager.api.GetKey("ID_GUI_FISH_WIKI_MULTIPLE",
          new string[] { currentFish.MultipleMin.ToString(), currentFish.MultipleMax.ToString() });
        // The counter shows the entry's Order field, not its list position, over the total. Both
        // match only when the Orders run 1..n.
        txtOrder.text = data.Order + "/" + items.Count;
        txtDesc.SetLocalize("ID_GUI_FISH_WIKI_DESC_" + data.DescLocId);
        // The previous fish is removed before the new load starts, so the container stays empty
        // while it loads.
        if (goFish != null)
        {
          Destroy(goFish);
        }
        BCCache.Api.GetFishPrefabAsync(data.Asset3D, (prefab) =>
        {
          // A null prefab shows no fish but still ends the loading. An earlier load's fish,
          // still pending when the view was reopened, is replaced.
          if (prefab != null)
          {
            if (goFish != null)
            {
              Destroy(goFish);
            }
            goFish = Instantiate(prefab);
            goFish.transform.SetParent(fishContainer, false);
            goFish.SetLayer("FishLobby");
            var scale = data.WikiScale;
            goFish.gameObject.SetActive(true);
            goFish.transform.localScale = new Vector3(scale, scale, scale);
            goFish.name = data.FishKind.ToString();
          }
          BCViewHelper.Api.HideLoading();
          _isLoading = false;
        });
      }
    }

    IEnumerator FishLoadingBugDestroyer()
    {
      yield return new WaitForSeconds(2f);
      if (_isLoading)
      {
        BCViewHelper.Api.HideLoading();
      }
    }

    void OnClickNext()
    {
      // currentFish is found with Equals. At the last entry, Next wraps to index 0.
      var currentIndex = items.FindIndex(x => x.Equals(currentFish));
      if (currentIndex < (items.Count - 1))
      {
        currentIndex += 1;
      }
      else
      {
        currentIndex = 0;
      }
      SetData(items[currentIndex]);
    }

    void OnClickPrevious()
    {
      // At the first entry, Previous wraps to the last one. With 5 entries, index 0 goes to 4.
      var currentIndex = items.FindIndex(x => x.Equals(currentFish));
      if (currentIndex > 0)
      {
        currentIndex -= 1;
      }
      else
      {
        currentIndex = items.Count - 1;
      }
      SetData(items[currentIndex]);
    }
    #endregion Private methods

    #region Public methods
    public void OnClickClose()
    {
      BCViewHelper.Api.PopupNotify.Hide("FishWikiView");
    }

    /// <summary>
    /// The back action runs the base behaviour and then closes the "FishWikiView" popup.
    /// </summary>
    public override void OnBackFunction()
    {
      base.OnBackFunction();
      OnClickClose();
    }


    #endregion Public methods
  }
}
