using System;
using Newtonsoft.Json;
using UnityEngine.UI;

namespace Studio.BC
{
    public static class BCUtils
    {
        /// <summary>
        /// Replaces the button's click listeners with onClick. Each click is logged to analytics
        /// under trackName and the button's name, e.g. "Main Menu_btn_mail".
        /// </summary>
        public static void AddClickListener(this Button button, string trackName, Action onClick)
        {
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                FirebaseDynamicLinks.Api.SetLogEvent(FirebaseEvent.UserLogin, FirebaseParam.UserFunction, trackName + "_" + button.name);
                onClick();
            });
        }

        /// <summary>
        /// A full copy through JSON: public fields and properties are copied, private state is not.
        /// </summary>
        public static T DeepClone<T>(T source)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }
    }
}
