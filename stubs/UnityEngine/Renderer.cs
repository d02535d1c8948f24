// Stand-in for UnityEngine.Renderer and LineRenderer: a material, nothing drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material[] sharedMaterials { get; } = { new Material(Shader.Find("Standard")) };
    }

    public sealed class LineRenderer : Renderer
    {
        public void SetPositions(Vector3[] positions)
        {
        }
    }
}
