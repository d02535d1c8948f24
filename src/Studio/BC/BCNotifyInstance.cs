using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// A notification badge, shown while its condition holds.
    /// </summary>
    public class BCNotifyInstance : MonoBehaviour
    {
        public void EnableCondition(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }
    }
}
