// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: colour, shared default material and raycast target of a UI element.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultUI;

        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform => transform as RectTransform;
        public Material material => s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default")));
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
