/*
 * Shows a name prompt whose button is wired by Init, which also keeps the fish hook view. On
 * confirm with non-empty text, the name goes to that view, the player's nick and the
 * "FishHook_Name" pref, and the prompt then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
  public class BCNameViewController : MonoBehaviour
  {
    public InputField NameField;
    public Button ConfirmButton;

    private BCFishHookController _fishHookView;
    public void Init(BCFishHookController fishHookView)
    {
      Studio.BC.BCUtils.AddClickListener(this.ConfirmButton, "Fish Hook", this.OnConfirmButtonClick);
      this._fishHookView = fishHookView;
    }

    public void OnConfirmButtonClick()
    {
      // Empty input leaves the prompt open and nothing changes.
      if (!string.IsNullOrEmpty(this.NameField.text))
      {
        this._fishHookView.PlayerName = this.NameField.text;
        BCModel.Api.Player.InfoBase.Nick = this.NameField.text;
        PlayerPrefs.SetString("FishHook_Name", this.NameField.text);
        // Saves the prefs to disk right away instead of waiting for the application to quit.
        PlayerPrefs.Save();
        Destroy(base.gameObject);
      }
    }
  }
}
