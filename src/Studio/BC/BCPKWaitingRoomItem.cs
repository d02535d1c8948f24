/*
 * Scroller cell for one seat in the PK waiting room. The user's status decides which labels are
 * visible: an empty seat shows only the waiting label, and an occupied seat shows the name and
 * status.
 */
using UnityEngine.UI;
using Studio.BC;
using WELRALIX.DynamicScroller;

namespace Studio.BC
{
    public class BCPKWaitingRoomItem : DynamicScrollerCellView
    {
        public Text Name;
        public Text Status;
        public Text Waiting;

        private BCPKWaitingRoomUserData _data;
        
        public void SetData(BCPKWaitingRoomUserData data)
        {
            _data = data;
            // Each case sets all three labels' active state, because cells are reused for
            // different users.
            switch (_data.Status)
            {
                // An empty seat leaves the name and status text as they were; they are simply
                // hidden.
                case EnumPKWaitingStatus.NONE:
                    Name.gameObject.SetActive(value: false);
                    Status.gameObject.SetActive(value: false);
                    Waiting.gameObject.SetActive(value: true);
                    break;
                case EnumPKWaitingStatus.READY:
                    Name.gameObject.SetActive(value: true);
                    Status.gameObject.SetActive(value: true);
                    Waiting.gameObject.SetActive(value: false);
                    Name.text = _data.Name;
                    Status.text = LanguageManager.api.GetKey("ID_GUI_PK_ROOM_READY");
                    break;
                // NOT_READY clears the status text, so a recycled cell drops its last ready label.
                case EnumPKWaitingStatus.NOT_READY:
                    Name.gameObject.SetActive(value: true);
                    Status.gameObject.SetActive(value: true);
                    Waiting.gameObject.SetActive(value: false);
                    Name.text = _data.Name;
                    Status.text = string.Empty;
                    break;
            }
        }
    }
}
