// Stand-in for UnityEngine.Transform: parent, children in sibling order, and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("Cannot make " + name + " a child of itself or of its own child");
                return;
            }
            bool wasActive = go.activeInHierarchy;
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            Detach();
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else if (!go.isAsset)
            {
                EngineLoop.roots.Add(go);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Divide(scale, p.lossyScale);
            }
            if (go.activeInHierarchy != wasActive)
            {
                EngineLoop.ActiveChanged(go, !wasActive);
            }
        }

        internal void Detach()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                EngineLoop.roots.Remove(go);
            }
            parentTransform = null;
        }

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRotation) * (local - localPosition), localScale);
        }

        public Transform GetChild(int index) => children[index];

        // On a placeholder the missing children are made.
        public Transform Find(string n)
        {
            var t = this;
            foreach (var segment in n.Split('/').Where(s => s.Length > 0))
            {
                var next = t.children.FirstOrDefault(c => c.name == segment);
                if (next == null)
                {
                    if (!go.isPlaceholder)
                    {
                        return null;
                    }
                    next = Placeholders.Child(t.go, segment, t.go.fieldDepth).transform;
                }
                t = next;
            }
            return t;
        }

        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.parentTransform)
            {
                if (t == p)
                {
                    return true;
                }
            }
            return false;
        }

        List<Transform> Siblings => parentTransform != null ? parentTransform.children : null;

        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? EngineLoop.roots.IndexOf(go);

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, while Unity also reorders the scene's root
            // objects.
            if (Siblings == null)
            {
                return;
            }
            var siblings = Siblings;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>
        /// Children are copied first, so reparenting during a loop does not change what it visits;
        /// Unity's enumerator reads the live child list.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal virtual void CopyTo(Transform t)
        {
            t.localPosition = localPosition;
            t.localRotation = localRotation;
            t.localScale = localScale;
        }

        internal void ReplaceWith(Transform t)
        {
            CopyTo(t);
            t.go = go;
            t.parentTransform = parentTransform;
            Siblings?.Insert(Siblings.IndexOf(this), t);
            Siblings?.Remove(this);
            t.children.AddRange(children);
            foreach (var child in children)
            {
                child.parentTransform = t;
            }
            go.components[0] = t;
            destroyed = true;
        }
    }
}
