/*
 * Relays clicks on a feature button to OnClickAction, at most once per second. Update adds frame
 * time to _delayClick, and a click passes only when the total has reached 1.0, after which the
 * counter resets; clicks during the first second after load are ignored. Awake reuses or adds a
 * Button and hooks up the listener. ChangeText builds the localization key from the feature's
 * numeric value, so feature 4 reads ID_GUI_FEATURE_NAME_4.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCButtonFeature : MonoBehaviour
    {
        private Button btn;
        public EnumFeature Feature;
        public Text2 text;

        public System.Action<BCButtonFeature> OnClickAction;
        private float _delayClick = 0.0f;
        void Awake()
        {
            if (btn == null)
            {
                btn = gameObject.GetComponent<Button>();
                if (btn == null)
                {
                    btn = gameObject.AddComponent<Button>();
                }
                btn.name = gameObject.name;
            }

            BCUtils.AddClickListener(btn, "Main Menu", OnClickMe);
        }

        void Update()
        {
            _delayClick += Time.deltaTime;
        }

        public void ChangeText()
        {
            if (text != null)
            {

                text.SetLocalize("ID_GUI_FEATURE_NAME_" + (int)Feature);
            }
        }

        public void OnClickMe()
        {
            if (OnClickAction != null && _delayClick >= 1.0f)
            {
                _delayClick = 0.0f;

                OnClickAction(this);
            }
        }
    }

}
