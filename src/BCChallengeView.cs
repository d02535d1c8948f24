using System.Collections.Generic;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup listing the challenges the player can register for or enter.
/// </summary>
public class BCChallengeView : MonoBehaviour
{
    public Transform Content;
    public GameObject prefabItem;

    private readonly List<GameObject> _rows = new List<GameObject>();

    private void Awake()
    {
        // The row is a template for the rows.
        prefabItem.SetActive(false);
    }

    /// <summary>
    /// One row per challenge: its name, fee and duration, its detail button and either its enter
    /// button (registered) or its register button.
    /// </summary>
    public void SetData(ChallengeActiveData data)
    {
        foreach (var row in _rows)
        {
            Destroy(row);
        }
        _rows.Clear();
        foreach (var challenge in data.Challenges)
        {
            var item = challenge;
            var row = Instantiate(prefabItem, Content, false);
            row.name = "Challenge_" + item.Id;
            row.SetActive(true);
            row.transform.Find("txtName").GetComponent<Text2>().SetLocalize("ID_GUI_CHALLENGE_NAME_" + item.LocId);
            row.transform.Find("txtFee").GetComponent<Text>().text = Utils.ToMoneyFormat(item.RegisterFee);
            row.transform.Find("txtTime").GetComponent<Text>().text = item.BattleDuration.GetTimeFormat();
            var isRegistered = data.IsRegistered(item);
            var enter = row.transform.Find("EnterButton").GetComponent<Button>();
            var register = row.transform.Find("RegisterButton").GetComponent<Button>();
            enter.gameObject.SetActive(isRegistered);
            register.gameObject.SetActive(!isRegistered);
            enter.AddClickListener("ChallengeView", () => BCChallengeController.Api.CmdEnterChallenge(item.Id));
            // The list is asked again once registered, so the row turns to enter.
            register.AddClickListener("ChallengeView", () => BCChallengeController.Api.CmdRegisterChallenge(item.Id, response => BCChallengeController.Api.CmdGetListChallenge()));
            row.transform.Find("DetailButton").GetComponent<Button>().AddClickListener("ChallengeView", () =>
                BCViewHelper.Api.PopupNotify.Show("ChallengeDetailView", go => go.GetComponent<BCChallengeDetailView>().SetData(item)));
            _rows.Add(row);
        }
    }

    /// <summary>
    /// Closing the list leaves the challenge server.
    /// </summary>
    public void OnClickClose()
    {
        BCChallengeController.Api.Leave();
    }
}
