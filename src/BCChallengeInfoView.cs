/*
 * Fills the challenge description pane from a ChallengeData: trophy, entry-fee icon and amount,
 * duration, join limit and localized description.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio;
using Studio.BC;

public class BCChallengeInfoView : MonoBehaviour {

	public BCDynamicImage iconTrophy;
	public Image iconRegisterCurrency;
	public Text txtGold;
	public Text txtTime;
	public Text txtLimitJoin;
	public Text2 txtDesc;

	public void SetData( ChallengeData data ){
		gameObject.SetActive(true);

		iconTrophy.SetImage( data.Trophy );
		// The sprite name is built from the fee type's numeric value, e.g. value 2 gives
		// "h_icon_2"; SetNativeSize then sizes the image to that sprite.
		iconRegisterCurrency.GetComponent<ImageUIHelper>().SetSprite("h_icon_" + (int)data.RegisterFeeType, false);
		iconRegisterCurrency.SetNativeSize();

		txtGold.text = data.RegisterFee.ToString();
		txtTime.text = data.BattleDuration.GetTimeFormat();
		// A limit of zero or below shows the localized unlimited text.
		if( data.MaxJoinTime > 0 )
			txtLimitJoin.text = data.MaxJoinTime.ToString();
		else
			txtLimitJoin.text = LanguageManager.api.GetKey("ID_GUI_UNLIMITED");

		txtDesc.SetLocalize("ID_GUI_CHALLENGE_DESC_" + data.LocId);
	}
}
