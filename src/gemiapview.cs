/*
 * Runs an in-app purchase popup with gem and gold tabs, a scroller of products, and a charge
 * button that opens a web page. Init fetches the product list from the server. InitLocal takes an
 * already-fetched response and a hook controller. Both wire the UI by child paths, select a
 * default tab and register every product id with the purchase system. The tab handlers copy the
 * gem or gold list into itemDatas and reload the scroller, while OnFocusCell binds each visible
 * cell to a PurchaseItemView cached by data index. A purchase gets a token and then either sends
 * it to the server or, when a hook controller is set, adds points to that controller.
 */
using UnityEngine;
using System.Collections;
using Studio.BC;
using System.Collections.Generic;
using WELRALIX.DynamicScroller;
using UnityEngine.UI;
using Studio;

public class gemiapview : MonoBehaviour
{

    Button btnClose;
    BCTabView tabGem;
    BCTabView tabGold;

    private DynamicScroller scroller;
    private DynamicScrollerHelper dsHelper;
    private DynamicScrollerCellView prefabItem;

    private Button goBtnVip2;

    /// <summary>
    /// Holds one PurchaseItemView per data index, created on first focus and reused for both tabs.
    /// </summary>
    private Dictionary<int, PurchaseItemView> _cells;

    Dictionary<int, PurchaseItemView> cells
    {
        get
        {
            if (_cells == null)
            {
                _cells = new Dictionary<int, PurchaseItemView>();
            }
            return _cells;
        }
    }

    private System.Action _onCloseAction;
    private Studio.BC.BCFishHookUIController _fishHook;

    /// <summary>
    /// Holds the current tab's products. Their positions match the scroller's DataIndex.
    /// </summary>
    List<PurchaseItemData> _itemDatas;
    List<PurchaseItemData> itemDatas
    {
        get
        {
            if (_itemDatas == null)
            {
                _itemDatas = new List<PurchaseItemData>();
            }
            return _itemDatas;
        }
    }

    private PurchaseFullData FullData;

    /// <summary>
    /// Passed to iapGetToken so the token request knows which product group is being bought.
    /// </summary>
    private bool isTabGem;

    private float cellSize;

    /// <summary>
    /// The unit is cast to EnumChargeUnit to choose the default tab. With web IAP configured, the
    /// method opens the web page and closes at once, without wiring any UI.
    /// </summary>
    public void Init(int unit, System.Action onCloseAction = null)
    {
        _onCloseAction = onCloseAction;

        if (BCConfig.Api.isShowWebIap)
        {
            OnClickVipInfo2();
            OnClickClose();
            return;
        }
        // Find returns null when a child path is missing, and the following GetComponent then
        // throws. Each of these paths must therefore exist in the prefab.
        btnClose = transform.Find("bg/btnClose").GetComponent<Button>();
        BCUtils.AddClickListener(btnClose, typeof(gemiapview).Name, OnClickClose);

        tabGem = transform.Find("bg/content/left/gem").GetComponent<BCTabView>();
        tabGem.OnClickAction = OnClickTabGem;
        // A tab disabled in config is hidden. Default-tab selection falls back to the other tab in
        // that case.
        tabGem.gameObject.SetActive(BCConfig.Api.IsShowGemIAP);

        tabGold = transform.Find("bg/content/left/gold").GetComponent<BCTabView>();
        tabGold.OnClickAction = OnClickTabGold;
        tabGold.gameObject.SetActive(BCConfig.Api.IsShowGoldIAP);

        scroller = transform.Find("bg/content/scroller").GetComponent<DynamicScroller>();
        goBtnVip2 = transform.Find("bg/content/ChargeButton").GetComponent<Button>();
        goBtnVip2.name = "btn_NAP_THE";
        BCUtils.AddClickListener(goBtnVip2, "Charge", OnClickVipInfo2);
        dsHelper = scroller.GetComponent<DynamicScrollerHelper>();
        goBtnVip2.gameObject.SetActive(BCConfig.HasOpenGem());

        // The helper is added if the scroller lacks one. It becomes the scroller's delegate and
        // calls OnFocusCell for each cell it shows.
        if (dsHelper == null)
        {
            dsHelper = scroller.gameObject.AddComponent<DynamicScrollerHelper>();
        }
        dsHelper.OnFocusCellAction = OnFocusCell;
        scroller.Delegate = dsHelper;

        prefabItem = scroller.transform.Find("purchaseItemView").GetComponent<DynamicScrollerCellView>();
        prefabItem.gameObject.SetActive(false);

        // Fixed cell size that the tab handlers pass to the helper on every reload.
        cellSize = 150f;

        InitData((EnumChargeUnit)unit);
    }

    /// <summary>
    /// Shows loading and requests GET_LIST_PAYMENT_IAP_INFO. On success, FullData is built before a
    /// tab is selected, because the tab handlers read it.
    /// </summary>
    void InitData(EnumChargeUnit defaultTab)
    {
        if (BCViewHelper.Api != null)
            BCViewHelper.Api.ShowLoading();
        BCGameService.Api.SendWebRequest(response =>
        {
            FullData = new PurchaseFullData(response);
            if (defaultTab == EnumChargeUnit.Diamond)
            {
                if (BCConfig.Api.IsShowGemIAP)
                    OnClickTabGem(tabGem);
                else
                    OnClickTabGold(tabGold);
            }
            else
            {
                if (BCConfig.Api.IsShowGoldIAP)
                    OnClickTabGold(tabGold);
                else
                    OnClickTabGem(tabGem);
            }

            // The combined list holds gem ids followed by gold ids. The separate lists go to
            // iapInit.
            List<string> listProductID = new List<string>();
            List<string> listProductIdGems = new List<string>();
            foreach (PurchaseItemData item in FullData.gems)
            {
                listProductIdGems.Add(item.ProductId);
                listProductID.Add(item.ProductId);
            }
            List<string> listProductIdGolds = new List<string>();
            foreach (PurchaseItemData item in FullData.golds)
            {
                listProductIdGolds.Add(item.ProductId);
                listProductID.Add(item.ProductId);
            }
            BCGameController.Api.iapInit(listProductIdGems, listProductIdGolds);
            // Loading is hidden only when purchasing initialisation reports back. A failure shows
            // its message.
            IapManager.Api.InitializePurchasing((isSuccess, message) =>
            {
                DebugX.Log(Utils.DeepTrace(listProductID));
                if (BCViewHelper.Api != null)
                    BCViewHelper.Api.HideLoading();
                if (!isSuccess)
                {
                    if (BCViewHelper.Api != null)
                        BCViewHelper.Api.ShowMessageBox(message, null, null);
                }
            }, listProductID, null);

        }, error =>
        {
            // The error's message value is used as a localisation key.
            string message = Utils.Get<string>(error, "message");
            if (BCViewHelper.Api != null)
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message), null, null);
                BCViewHelper.Api.HideLoading();
            }
        }, "GET_LIST_PAYMENT_IAP_INFO");
    }

    /// <summary>
    /// Wires the same UI from a response that is already in hand. A non-null fishHook switches
    /// purchases to OnClickPurchaseLocal.
    /// </summary>
    public void InitLocal(Dictionary<string, object> response, EnumChargeUnit defaultTab, Studio.BC.BCFishHookUIController fishHook = null, System.Action onCloseAction = null)
    {
        _fishHook = fishHook;
        _onCloseAction = onCloseAction;

        if (BCConfig.Api.isShowWebIap)
        {
            OnClickVipInfo2();
            OnClickClose();
            return;
        }
        btnClose = transform.Find("bg/btnClose").GetComponent<Button>();
        BCUtils.AddClickListener(btnClose, typeof(gemiapview).Name, OnClickClose);

        tabGem = transform.Find("bg/content/left/gem").GetComponent<BCTabView>();
        tabGem.OnClickAction = OnClickTabGem;
        tabGem.gameObject.SetActive(BCConfig.Api.IsShowGemIAP);

        tabGold = transform.Find("bg/content/left/gold").GetComponent<BCTabView>();
        tabGold.OnClickAction = OnClickTabGold;
        tabGold.gameObject.SetActive(BCConfig.Api.IsShowGoldIAP);

        scroller = transform.Find("bg/content/scroller").GetComponent<DynamicScroller>();
        goBtnVip2 = transform.Find("bg/content/ChargeButton").GetComponent<Button>();
        goBtnVip2.name = "btn_NAP_THE";
        BCUtils.AddClickListener(goBtnVip2, "Charge", OnClickVipInfo2);
        dsHelper = scroller.GetComponent<DynamicScrollerHelper>();
        goBtnVip2.gameObject.SetActive(BCConfig.HasOpenGem());

        if (dsHelper == null)
        {
            dsHelper = scroller.gameObject.AddComponent<DynamicScrollerHelper>();
        }
        dsHelper.OnFocusCellAction = OnFocusCell;
        scroller.Delegate = dsHelper;

        prefabItem = scroller.transform.Find("purchaseItemView").GetComponent<DynamicScrollerCellView>();
        prefabItem.gameObject.SetActive(false);

        cellSize = 150f;

        // Built before a tab is selected, because the tab handlers copy from it.
        FullData = new PurchaseFullData(response);
        if (defaultTab == EnumChargeUnit.Diamond)
        {
            if (BCConfig.Api.IsShowGemIAP)
                OnClickTabGem(tabGem);
            else
                OnClickTabGold(tabGold);
        }
        else
        {
            if (BCConfig.Api.IsShowGoldIAP)
                OnClickTabGold(tabGold);
            else
                OnClickTabGem(tabGem);
        }

        List<string> listProductID = new List<string>();
        List<string> listProductIdGems = new List<string>();
        foreach (PurchaseItemData item in FullData.gems)
        {
            listProductIdGems.Add(item.ProductId);
            listProductID.Add(item.ProductId);
        }
        List<string> listProductIdGolds = new List<string>();
        foreach (PurchaseItemData item in FullData.golds)
        {
            listProductIdGolds.Add(item.ProductId);
            listProductID.Add(item.ProductId);
        }
        BCGameController.Api.iapInit(listProductIdGems, listProductIdGolds);
        IapManager.Api.InitializePurchasing((isSuccess, message) =>
        {
            if (BCViewHelper.Api != null)
                BCViewHelper.Api.HideLoading();
            if (!isSuccess)
            {
                if (BCViewHelper.Api != null)
                    BCViewHelper.Api.ShowMessageBox(message, null, null);
            }
        }, listProductID, null);
    }

    /// <summary>
    /// Ignores focus until FullData exists. Because scroller cells are recycled, the cached view is
    /// rebound on every focus: index 2 on the gold tab binds the third gold product to this cell's
    /// GameObject.
    /// </summary>
    void OnFocusCell(DynamicScroller scroller, DynamicScrollerCellView cell)
    {
        if (FullData == null)
            return;
        if (!(cells.ContainsKey(cell.DataIndex)))
            cells.Add(cell.DataIndex, new PurchaseItemView());
        cells[cell.DataIndex].SetData(itemDatas[cell.DataIndex], cell.gameObject);
        // The purchase handler follows whether a hook controller was given to InitLocal.
        if (_fishHook == null)
            cells[cell.DataIndex].OnClickPurchaseAction = OnClickPurchase;
        else
            cells[cell.DataIndex].OnClickPurchaseAction = OnClickPurchaseLocal;
    }

    /// <summary>
    /// Besides the callbacks, a coroutine hides loading after 5 seconds whatever the outcome. On
    /// token success, the server, player and product ids are sent in PAYMENT_IAP with the token as
    /// the receipt.
    /// </summary>
    void OnClickPurchase(PurchaseItemView item)
    {
        BCSound.Api.PlaySound("button3");
        if (BCViewHelper.Api != null)
            BCViewHelper.Api.ShowLoading();
        StartCoroutine(IAPPurchaseDelayRemoveLoading());
        BCGameController.Api.iapGetToken(item.Data.ProductId, this.isTabGem, (isSuccess, token) =>
        {
            if (isSuccess)
            {
                BCGameService.Api.SendWebRequest(response =>
                {
                    if (BCViewHelper.Api != null)
                        BCViewHelper.Api.HideLoading();
                }, error =>
                 {
                     string message = Utils.Get<string>(error, "message");
                     if (BCViewHelper.Api != null)
                     {
                         BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message), null, null);
                         BCViewHelper.Api.HideLoading();
                     }
                 }, "PAYMENT_IAP", "serverId", BCModel.Api.AccountInfo.CurrentServer.Id, "uid", BCModel.Api.Player.InfoBase.PlayerId,
                 "productid", item.Data.ProductId, "receipt", token);
            }
            else
            {
                if (BCViewHelper.Api != null)
                {
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(string.Format("ID_GUI_IAP_PURCHASE_FAILED", token)), null, null);
                    BCViewHelper.Api.HideLoading();
                }
            }
        });
    }
    /// <summary>
    /// On token success, a product id containing "gold" adds the item quantity as points. Any other
    /// id adds it as bomb points on the hook controller.
    /// </summary>
    void OnClickPurchaseLocal(PurchaseItemView item)
    {
        BCSound.Api.PlaySound("button3");
        if (BCViewHelper.Api != null)
            BCViewHelper.Api.ShowLoading();
        StartCoroutine(IAPPurchaseDelayRemoveLoading());
        BCGameController.Api.iapGetToken(item.Data.ProductId, this.isTabGem, (isSuccess, token) =>
        {
            if (isSuccess)
            {
                if (item.Data.ProductId.Contains("gold")) _fishHook.AddPoint(item.Data.Item.Quantity);
                else _fishHook.AddBombPoint(item.Data.Item.Quantity);
            }
            else
            {
                // A static message box is parented to this view's transform.
                BCViewHelper.ShowMessageBoxStatic(LanguageManager.api.GetKey("ID_GUI_IAP_FAILED_INIT"), transform, null);
            }
        });
    }

    /// <summary>
    /// Hides the loading indicator 5 seconds after a purchase starts, so it is cleared even if the
    /// callbacks never hide it.
    /// </summary>
    IEnumerator IAPPurchaseDelayRemoveLoading()
    {
        yield return new WaitForSeconds(5f);

        if (BCViewHelper.Api != null)
            BCViewHelper.Api.HideLoading();
    }

    public void OnClickVipInfo2()
    {
        BCSound.Api.PlaySound("button3");
        // Opens the gem URL with the parameters supplied by the config.
        BCConfig.OpenGemUrl(BCConfig.Api.GetGemParams());
    }

    void OnClickTabGem(BCTabView tab)
    {
        // Set before purchases read it. The list is replaced, the helper is reloaded with the new
        // count, size and prefab, and then the scroller rebuilds.
        this.isTabGem = true;
        tabGold.EnableSelected(false);
        tabGem.EnableSelected(true);
        itemDatas.Clear();
        itemDatas.AddRange(FullData.gems);
        dsHelper.Reload(scroller, itemDatas.Count, cellSize, prefabItem);
        scroller.ReloadData(true);
    }

    void OnClickTabGold(BCTabView tab)
    {
        // Mirrors OnClickTabGem for the gold products and clears isTabGem.
        this.isTabGem = false;
        tabGold.EnableSelected(true);
        tabGem.EnableSelected(false);
        itemDatas.Clear();
        itemDatas.AddRange(FullData.golds);
        dsHelper.Reload(scroller, itemDatas.Count, cellSize, prefabItem);
        scroller.ReloadData(true);
    }

    void OnClickClose()
    {
        // The caller's close callback runs before the view is hidden. Without a view helper, the
        // GameObject is destroyed instead.
        if(_onCloseAction != null)
        {
            _onCloseAction();
        }
        if (BCViewHelper.Api != null)
            BCViewHelper.Api.PopupNotify.Hide("GemView");
        else
            Destroy(gameObject);
    }
}
