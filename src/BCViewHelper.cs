using System;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's screen: the view layers Main (lobby screens), Battle, Popup and PopupNotify from
/// back to front, then the broadcast ticker, the loading cover, fly texts and message boxes in
/// front of them. It keeps its own object across scene loads; Api builds it on first use.
/// </summary>
public class BCViewHelper : MonoBehaviour
{
    private static BCViewHelper _api;

    public BCViewLayer Main;
    public BCViewLayer Battle;
    public BCViewLayer Popup;
    public BCViewLayer PopupNotify;
    public GameObject BattleCanvasGo;
    public Camera BattleCamera;

    private GameObject _loading;
    private BCBroadcast _broadcast;
    private string _battleBackViewName;

    public static BCViewHelper Api
    {
        get
        {
            if (_api == null)
            {
                GameObject go = new GameObject("BCViewHelper", typeof(RectTransform));
                _api = go.AddComponent<BCViewHelper>();
                DontDestroyOnLoad(go);
            }
            return _api;
        }
    }

    private void Awake()
    {
        Main = CreateLayer("Main");
        Battle = CreateLayer("Battle");
        BattleCanvasGo = Battle.gameObject;
        BattleCamera = new GameObject("BattleCamera").AddComponent<Camera>();
        BattleCamera.transform.SetParent(transform, false);
        Popup = CreateLayer("Popup");
        PopupNotify = CreateLayer("PopupNotify");
        _broadcast = Instantiate(Resources.Load<GameObject>("Broadcast"), transform, false).GetComponent<BCBroadcast>();
        _broadcast.name = "Broadcast";
        // The ticker spans the screen: messages come in at its right edge and leave at its left.
        _broadcast.Start.position = new Vector3(GetMainSize().x / 2, 0, 0);
        _broadcast.End.position = new Vector3(-GetMainSize().x / 2, 0, 0);
        _broadcast.Init();
        _loading = new GameObject("Loading", typeof(RectTransform));
        _loading.transform.SetParent(transform, false);
        _loading.SetActive(false);
    }

    private BCViewLayer CreateLayer(string layerName)
    {
        GameObject go = new GameObject(layerName, typeof(RectTransform));
        go.transform.SetParent(transform, false);
        return go.AddComponent<BCViewLayer>();
    }

    /// <summary>
    /// Loads the lobby scene on top of the start scene. The scene brings no objects of its own:
    /// the helper builds its layers itself.
    /// </summary>
    public static void LoadScenAddtive(string sceneName)
    {
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        DebugX.Log("BCViewHelper is up in scene " + sceneName + ": " + Api.name);
    }

    /// <summary>
    /// A box with the message and a "CloseButton" whose click closes it, then calls onClose. It
    /// works before the helper is up: GameActivator puts it under its own objects.
    /// </summary>
    public static void ShowMessageBoxStatic(string message, Transform parent, Action onClose)
    {
        var box = CreateBox("MessageBox", message, parent);
        box.SetButton("CloseButton", onClose);
    }

    public void ShowMessageBox(string message, Action onClose = null, string title = null)
    {
        var box = CreateBox("MessageBox", message, transform);
        if (title != null)
        {
            box.SetText("Title", title);
        }
        box.SetButton("CloseButton", onClose);
    }

    /// <summary>
    /// A box with the message, an "OkButton" and a "CancelButton"; either click closes it, then
    /// calls its callback.
    /// </summary>
    public BCConfirmBox ShowConfirmBox(string message, Action onOk, Action onCancel = null)
    {
        var box = CreateBox("ConfirmBox", message, transform);
        box.SetButton("OkButton", onOk);
        box.SetButton("CancelButton", onCancel);
        return box;
    }

    private static BCConfirmBox CreateBox(string boxName, string message, Transform parent)
    {
        var go = Instantiate(Resources.Load<GameObject>(boxName), parent, false);
        go.name = boxName;
        go.transform.SetAsLastSibling();
        go.SetActive(true);
        var box = go.GetComponent<BCConfirmBox>();
        box.SetText("Text", message);
        return box;
    }

    public void ShowLoading()
    {
        _loading.transform.SetAsLastSibling();
        _loading.SetActive(true);
    }

    public void HideLoading()
    {
        _loading.SetActive(false);
    }

    /// <summary>
    /// A "FlyText" in front of everything that goes away after duration seconds.
    /// </summary>
    public void ShowFlyText(string text, Color color, int fontSize = 30, float duration = 2f)
    {
        var go = Instantiate(Resources.Load<GameObject>("FlyText"), transform, false);
        go.name = "FlyText";
        go.SetActive(true);
        go.GetComponent<BCFlyText>().SetData(text, color, fontSize);
        Destroy(go, duration);
    }

    /// <summary>
    /// The size of the screen the views fill, e.g. 1280x720.
    /// </summary>
    public Vector2 GetMainSize()
    {
        return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// Hides every view of every layer and the loading cover, as on logout.
    /// </summary>
    public void Reset()
    {
        Main.HideAll(false);
        Battle.HideAll(false);
        Popup.HideAll(false);
        PopupNotify.HideAll(false);
        HideLoading();
    }

    /// <summary>
    /// Shows the "Battle" view on the battle canvas (switched back on, as the quit switches it
    /// off) in place of the main view backViewName, then calls onShown with it; hiding it shows
    /// that view again.
    /// </summary>
    public void ShowBattle(bool isShow, Action<GameObject> onShown = null, string backViewName = null)
    {
        if (isShow)
        {
            _battleBackViewName = backViewName;
            BattleCanvasGo.SetActive(true);
            if (backViewName != null)
            {
                Main.Hide(backViewName, false);
            }
            Battle.Show("Battle", onShown);
            return;
        }

        Battle.Hide("Battle", false);
        // A quick buy still open goes with the battle.
        Popup.Hide("ChallengeQuickBuyView", false, false);
        backViewName = backViewName ?? _battleBackViewName;
        if (backViewName != null)
        {
            Main.Show(backViewName);
        }
    }

    /// <summary>
    /// The demo battle: the "Battle" view in the DEMO state (no battle login, no fire sent), in
    /// place of the main view backViewName; hiding it shows that view again.
    /// </summary>
    public void ShowBattleDemo(bool isShow, Action<GameObject> onShown, string backViewName)
    {
        if (isShow)
        {
            BCConfig.Api.GameState = GAME_STATE.DEMO;
        }
        ShowBattle(isShow, onShown, backViewName);
    }

    public void ShowBroadcast(BroadcastInfo info)
    {
        _broadcast.Show(info);
    }

    /// <summary>
    /// The "EquipmentUnlockSuccess" popup for a gun or wing an item has unlocked: its image, its
    /// name and how long it lasts (totalExp, in seconds as item exp values are); its "CloseButton"
    /// closes it.
    /// </summary>
    public void ShowEquipmentUnlockSuccess(int equipmentId, EQUIPMENT_TYPE type, int totalExp, bool isUnlock)
    {
        const string viewName = "EquipmentUnlockSuccess";
        // Not cached: each showing is a fresh copy, so its close listener is added once.
        PopupNotify.Show(viewName, (go) =>
        {
            var skins = BCCache.Api.DataConfig.Skins;
            bool isGun = type == EQUIPMENT_TYPE.GUN;
            go.transform.Find("Image").GetComponent<BCDynamicImage>().SetImage(isGun ? skins.GetGunBaseOnGunID(equipmentId).Asset : skins.GetWingBaseOnWingID(equipmentId).Asset2d);
            go.transform.Find("txtName").GetComponent<Text2>().SetLocalize((isGun ? "ID_ITEM_GUN_NAME_" : "ID_ITEM_WING_NAME_") + equipmentId);
            go.transform.Find("txtTitle").GetComponent<Text2>().SetLocalize(isUnlock ? "ID_GUI_EQUIPMENT_UNLOCK_SUCCESS" : "ID_GUI_EQUIPMENT_EXTEND_SUCCESS");
            go.transform.Find("txtExp").GetComponent<Text>().text = totalExp.GetTimeFormatString();
            go.transform.Find("CloseButton").GetComponent<Button>().AddClickListener(viewName, () => PopupNotify.Hide(viewName, false));
        }, false, null, true, false, false);
    }
}
