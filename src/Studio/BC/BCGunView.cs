using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The gun of a desk; GunObject is the part that turns to aim.
    /// </summary>
    public class BCGunView : MonoBehaviour
    {
        public GameObject GunObject;
    }
}
