// Stand-in for Spine.Unity.SkeletonGraphic (spine-unity): a UI graphic with a material that draws nothing.
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
    }
}
