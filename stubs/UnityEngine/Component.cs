// Stand-in for UnityEngine.Component and Behaviour: what every script and engine part attached to a GameObject has.

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        internal override string GetName() => go.name;
        internal override void SetName(string value) => go.name = value;

        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => go.GetComponentsInParent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken;
        internal bool enableSent;
        internal bool started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (value && awoken && go.activeInHierarchy)
                {
                    EngineLoop.Enable(this);
                }
                else if (!value)
                {
                    EngineLoop.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled => isEnabled && !destroyed && go.activeInHierarchy;
    }
}
