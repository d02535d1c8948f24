// Stand-in for UnityEngine.Renderer and LineRenderer: materials, sorting and line points held, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = { new Material(Shader.Find("Standard")) };
        bool instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set => shared = new[] { value };
        }

        public Material[] sharedMaterials
        {
            get => (Material[])shared.Clone();
            set => shared = (Material[])value.Clone();
        }

        public Material material
        {
            get
            {
                if (!instanced && shared.Length > 0 && shared[0] != null)
                {
                    shared[0] = new Material(shared[0]);
                    instanced = true;
                }
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
    }

    public sealed class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();

        public int positionCount
        {
            get => points.Count;
            set
            {
                while (points.Count < value)
                {
                    points.Add(Vector3.zero);
                }
                points.RemoveRange(value, points.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;

        public void SetPositions(Vector3[] positions)
        {
            points.Clear();
            points.AddRange(positions);
        }
    }
}
