// Stand-in for UnityEngine.Object: names, ids, destroyed-is-null comparison, Destroy and Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName;
        internal bool destroyed;

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;

        public override string ToString() => this ? name + " (" + GetType().FullName + ")" : "null";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => id;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool ax = Alive(x), ay = Alive(y);
            return ax && ay ? ReferenceEquals(x, y) : ax == ay;
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => Alive(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj))
            {
                EngineLoop.DestroyLater(obj, t);
            }
        }

        public static void DestroyObject(Object obj) => Destroy(obj);

        // No scene is ever unloaded (the game only loads blank scenes additively), so every object stays.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        // The game instantiates GameObjects and components (their GameObject is copied).
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (!Alive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // An asset that is neither a GameObject nor a component fails this cast with
            // InvalidCastException here, while Unity copies any Object.
            var go = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = Cloner.Copy(go, map);
            clone.name = go.name + "(Clone)";
            if (parent == null || worldPositionStays)
            {
                clone.transform.position = go.transform.position;
                clone.transform.rotation = go.transform.rotation;
            }
            clone.transform.SetParent(parent, worldPositionStays);
            clone.SetActive(go.activeSelf);
            return (T)map[original];
        }

        public static T[] FindObjectsOfType<T>() where T : Object => EngineLoop.ActiveObjects().SelectMany(e => e.go.components.OfType<T>()).ToArray();
    }
}
