using System.Collections.Generic;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup ("MailView") with the mailbox; rewards fly to playerInfoPos.
/// </summary>
public class BCMailView : MonoBehaviour
{
    public Transform Content;
    public GameObject prefabRow;
    public BCItemView prefabItem;

    private readonly List<MailItemData> _mails = new List<MailItemData>();
    private readonly List<GameObject> _rows = new List<GameObject>();

    private void Awake()
    {
        // The row and the reward icon are templates for the rows.
        prefabRow.SetActive(false);
        prefabItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// One row per mail: its localised title and description, its dates and its rewards. The
    /// caller clears its list right after this call, so the view keeps its own copy.
    /// </summary>
    public void SetData(List<MailItemData> mails, Vector3 playerInfoPos)
    {
        _mails.Clear();
        _mails.AddRange(mails);
        foreach (var row in _rows)
        {
            Destroy(row);
        }
        _rows.Clear();
        foreach (var mail in _mails)
        {
            var row = Instantiate(prefabRow, Content, false);
            row.name = "Mail_" + mail.Id;
            row.SetActive(true);
            SetText(row, "txtTitle", LanguageManager.api.GetKey(mail.TitleLocId, mail.TitleLocParam.ToArray()));
            SetText(row, "txtDesc", LanguageManager.api.GetKey(mail.DescLocId, mail.DescLocParam.ToArray()));
            SetText(row, "txtDate", mail.CreateDate.ToString("dd/MM/yyyy HH:mm"));
            SetText(row, "txtExpired", mail.ExpiredDate.ToString("dd/MM/yyyy HH:mm"));
            foreach (var reward in mail.Rewards)
            {
                var item = Instantiate(prefabItem, row.transform.Find("Items"), false);
                item.name = "Reward";
                item.gameObject.SetActive(true);
                item.SetData(reward, true, false, true);
            }
            _rows.Add(row);
        }
    }

    private static void SetText(GameObject row, string path, string text)
    {
        row.transform.Find(path).GetComponent<Text>().text = text;
    }

    public void OnClickClose()
    {
        BCViewHelper.Api.Popup.Hide("MailView");
    }
}
