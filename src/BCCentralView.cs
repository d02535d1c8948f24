/*
 * Lobby screen controller. Awake wires each feature button once to the controller or popup it
 * opens. OnEnable fills the avatar and resource texts and subscribes to resource and new-mail
 * events, and OnDisable drops them, so the texts refresh only while the screen is active. The mail
 * notice is cleared at start and when mail is opened, and is set again when new mail arrives. The
 * Show…Button methods let other code toggle the entries that depend on events; the PK button also
 * gets its level lock applied.
 */
using System.Collections.Generic;
using System.Linq;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby screen ("Central"): the player's info, kept up to date while it shows, and the
/// buttons to the lobby features.
/// </summary>
public class BCCentralView : MonoBehaviour
{
    public BCAvatarView PlayerInfo;
    public Text NickText;
    public Text2 GoldText;
    public Text GemText;
    public Text LevelText;
    public Text VipText;

    public Button MailButton;
    public Button LeaderboardButton;
    public Button EventButton;
    public Button FriendButton;
    public Button VipButton;
    public Button ShopButton;
    public Button InventoryButton;
    public Button FishWikiButton;
    public Button BattleButton;
    public Button ChallengeButton;
    public Button CardPuzzleButton;
    public Button TreasureWheelButton;
    public Button LixiButton;
    public Button PKButton;
    public BCNotifyInstance MailNotify;

    private void Awake()
    {
        string trackName = GetType().Name;
        // Opening mail clears the notice first, then opens the mail view from the avatar's
        // position.
        MailButton.AddClickListener(trackName, () =>
        {
            MailNotify.EnableCondition(false);
            BCGameController.Api.ShowMailView(PlayerInfo.Avatar.transform.position);
        });
        // The notice starts off until OnUpdateNewMail reports mail.
        MailNotify.EnableCondition(false);
        LeaderboardButton.AddClickListener(trackName, () => BCGameController.Api.ShowLeaderBoard());
        EventButton.AddClickListener(trackName, () => BCGameController.Api.ShowEvents());
        FriendButton.AddClickListener(trackName, () => BCGameController.Api.ShowFriend());
        VipButton.AddClickListener(trackName, () => BCGameController.Api.ShowVipInfo());
        ShopButton.AddClickListener(trackName, () => BCGameController.Api.ShowGemView());
        InventoryButton.AddClickListener(trackName, () => BCViewHelper.Api.Popup.Show("InventoryView"));
        FishWikiButton.AddClickListener(trackName, () => BCViewHelper.Api.PopupNotify.Show("FishWikiView"));
        BattleButton.AddClickListener(trackName, () =>
        {
            // The battle view logs into the battle server when it shows in this state.
            BCConfig.Api.GameState = GAME_STATE.BATTLE;
            // The state is set before ShowBattle, because the battle view reads it when it shows.
            BCViewHelper.Api.ShowBattle(true, null, "Central");
        });
        ChallengeButton.AddClickListener(trackName, () => BCChallengeController.Api.Enter(BCChallengeController.Api.CmdGetListChallenge));
        // The reply (CARD_PUZZLE_SHOW) opens the puzzle view through BCGameController.
        CardPuzzleButton.AddClickListener(trackName, () => BCGameController.Api.CardPuzzleShow(null, BCCache.Api.DataConfig.CardPuzzleDictData.Keys.FirstOrDefault()));
        // The wheel data is fetched first. The popup opens only inside the response callback, and
        // the response is passed to its SetData.
        TreasureWheelButton.AddClickListener(trackName, () => BCGameController.Api.GetEventDailyWheel((response) =>
        {
            BCViewHelper.Api.PopupNotify.Show("DailyWheelView", (go) => go.GetComponent<DailyWheelView>().SetData(response));
        }));
        // Lixi opens the events view on the EXCHANGE_COIN_FOR_HOA_DAO event type, not the general
        // list.
        LixiButton.AddClickListener(trackName, () => BCGameController.Api.ShowEvents(EnumEventType.EXCHANGE_COIN_FOR_HOA_DAO));
        PKButton.AddClickListener(trackName, () => BCPKController.Api.FindRoom());
    }

    private void OnEnable()
    {
        PlayerInfoBase info = BCModel.Api.Player.InfoBase;
        // A new PlayerBaseInfo gets only the four fields the avatar view needs, taken from the
        // model's current info.
        PlayerInfo.SetData(new PlayerBaseInfo { Avatar = info.Avatar, AvatarBorder = info.AvatarBorder, Nick = info.Nick, VIPLevel = info.VIPLevel });
        UpdateResources();
        // PK_EVENT_START may come before this view shows.
        ShowPKButton(BCPKController.Api.PKID != 0);
        // These pair with the removals in OnDisable. A hidden view gets no updates, and showing it
        // again doesn't subscribe twice.
        BCGameController.Api.OnUpdateUserResources += UpdateResources;
        BCGameController.Api.OnUpdateNewMail += OnUpdateNewMail;
    }

    private void OnDisable()
    {
        BCGameController.Api.OnUpdateUserResources -= UpdateResources;
        BCGameController.Api.OnUpdateNewMail -= OnUpdateNewMail;
    }

    private void OnUpdateNewMail(List<MailItemData> mails)
    {
        // An empty list turns the notice off, so the notice only follows the latest report.
        MailNotify.EnableCondition(mails.Count > 0);
    }

    private void UpdateResources()
    {
        PlayerInfoBase info = BCModel.Api.Player.InfoBase;
        NickText.text = info.Nick;
        // Gold goes through the BCMoneyCounter on the same object rather than straight into the
        // text.
        GoldText.GetComponent<BCMoneyCounter>().SetGold(info.Gold);
        GemText.text = info.Gem.ToMoneyFormat();
        LevelText.text = info.Level.ToString();
        VipText.text = info.VIPLevel.ToString();
    }

    public void ShowCardPuzzleButton(bool isShow)
    {
        CardPuzzleButton.gameObject.SetActive(isShow);
    }

    public void ShowTreasureWheelButton(bool isShow)
    {
        TreasureWheelButton.gameObject.SetActive(isShow);
    }

    public void ShowLixiButton(bool isShow)
    {
        LixiButton.gameObject.SetActive(isShow);
    }

    public void ShowPKButton(bool isShow)
    {
        PKButton.gameObject.SetActive(isShow);
        // The limit check runs only when the button is shown; hiding it skips the check.
        if (isShow)
        {
            // Below the "PK" entry's level and VIP level it shows locked with the level it unlocks at.
            BCConfig.Api.ServiceConfigData.ProcessLimitFunction("PK", PKButton);
        }
    }
}
