// Stand-in for UnityEngine.GameObject: active state, components, tags and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal readonly bool isPlaceholder;
        internal int fieldDepth;
        bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool asset, bool placeholder)
        {
            this.name = name;
            isAsset = asset;
            isPlaceholder = placeholder;
            Attach(placeholder ? new RectTransform() : new Transform());
            if (!asset)
            {
                EngineLoop.roots.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is accepted, unlike Unity, which allows only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted, unlike Unity, which throws for a tag that is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => !isAsset && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (activeInHierarchy != was)
            {
                EngineLoop.ActiveChanged(this, !was);
            }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is Behaviour b && !isAsset)
            {
                EngineLoop.behaviours.Add(b);
            }
            if (c is Collider col && !isAsset)
            {
                Physics.colliders.Add(col);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform))
                {
                    transform.ReplaceWith(new RectTransform());
                }
                return transform;
            }
            foreach (var attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var field in attribute.GetType().GetFields().Where(f => f.FieldType == typeof(Type)))
                {
                    if (field.GetValue(attribute) is Type required && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            var c = AddComponentRaw(componentType);
            Placeholders.Fill(c);
            if (c is Behaviour b && activeInHierarchy)
            {
                EngineLoop.Enable(b);
            }
            return c;
        }

        internal Component AddComponentRaw(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            var found = components.FirstOrDefault(type.IsInstanceOfType);
            // On a placeholder object a missing component that Placeholders allows is added and
            // returned, where Unity would return null.
            if (found == null && isPlaceholder && Placeholders.CanAdd(type))
            {
                found = AddComponent(type);
            }
            return found;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            var found = GetComponentsInChildren<T>(false).FirstOrDefault();
            // A placeholder with no match falls back to GetComponent, which may add one; Unity
            // returns null.
            return found == null && isPlaceholder ? GetComponent<T>() : found;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();

        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    found.AddRange(t.gameObject.components.OfType<T>());
                }
            }
            return found.ToArray();
        }
    }
}
