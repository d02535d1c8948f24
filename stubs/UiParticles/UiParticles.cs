// Stand-in for UiParticles.UiParticles (UI particle asset): a UI graphic with a material that draws no particles.
using UnityEngine.UI;

namespace UiParticles
{
    public class UiParticles : MaskableGraphic
    {
    }
}
