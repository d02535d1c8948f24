using UnityEngine;

namespace Studio
{
    /// <summary>
    /// The charge panel the event, inventory and VIP views hold.
    /// </summary>
    public class BCChargeView : MonoBehaviour
    {
    }
}
