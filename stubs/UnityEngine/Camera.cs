// Stand-in for UnityEngine.Camera: screen and world map 1:1, the screen centre at the camera's position.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main => EngineLoop.behaviours.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(position.x - Screen.width / 2f + p.x, position.y - Screen.height / 2f + p.y, position.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(position.x - p.x + Screen.width / 2f, position.y - p.y + Screen.height / 2f, position.z - p.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f));
            // The ray always points along world +z whatever the camera's rotation, while Unity's
            // ray follows the camera's view.
            return new Ray(origin, Vector3.forward);
        }
    }
}
