// Stand-in for art: blank placeholder objects and assets, and the serialized fields a placeholder's scripts are given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which leaves an unassigned serialized Object reference null and an empty List
    /// or array empty, Fill gives such fields a blank placeholder child or asset, and an empty List
    /// or array gets one element when a placeholder can be made. MaxDepth caps how deep
    /// placeholders nest. While deferred is above zero, as during PrefabData.Build, filling waits,
    /// so the fields set from prefab data are in place first.
    /// </summary>
    internal static class Placeholders
    {
        const int MaxDepth = 12;
        internal static int deferred;

        internal static GameObject Child(GameObject parent, string name, int depth)
        {
            var go = new GameObject(name, parent != null && parent.isAsset, true) { fieldDepth = depth };
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        internal static bool CanAdd(Type type) => typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters
            && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);

        internal static bool IsSerialized(FieldInfo f) => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
            && (f.IsPublic || f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField"));

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        // Null serialized fields of an Object type (or a List/array of one, given one element) get a blank placeholder.
        internal static void Fill(Component c)
        {
            var go = c.gameObject;
            if (!go.isPlaceholder || go.fieldDepth >= MaxDepth || deferred > 0)
            {
                return;
            }
            foreach (var f in Fields(c.GetType()).Where(IsSerialized))
            {
                var type = f.FieldType;
                var value = f.GetValue(c);
                var name = f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;
                var elementType = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
                if (typeof(Object).IsAssignableFrom(type))
                {
                    if (!(value as Object))
                    {
                        f.SetValue(c, Make(go, name, type));
                    }
                }
                else if (elementType != null && typeof(Object).IsAssignableFrom(elementType) && (value == null || ((IList)value).Count == 0))
                {
                    var element = Make(go, name, elementType);
                    var list = type.IsArray ? Array.CreateInstance(elementType, element ? 1 : 0) : (IList)Activator.CreateInstance(type);
                    if (element && type.IsArray)
                    {
                        list[0] = element;
                    }
                    else if (element)
                    {
                        list.Add(element);
                    }
                    f.SetValue(c, list);
                }
            }
        }

        static Object Make(GameObject go, string name, Type type)
        {
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                return Asset(type, name, null);
            }
            if (type != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(type) && (!CanAdd(type) || type.Assembly != typeof(Object).Assembly && Enclosing(go, type)))
            {
                return null;
            }
            var child = go.transform.children.FirstOrDefault(t => t.name == name)?.gameObject ?? Child(go, name, go.fieldDepth + 1);
            return type == typeof(GameObject) ? child : typeof(Transform).IsAssignableFrom(type) ? child.transform : child.GetComponent(type);
        }

        // A placeholder inside one with a script of the same type would repeat it without end.
        static bool Enclosing(GameObject go, Type type)
        {
            for (var t = go.transform; t != null && t.gameObject.isPlaceholder; t = t.parent)
            {
                if (t.gameObject.components.Any(type.IsInstanceOfType))
                {
                    return true;
                }
            }
            return false;
        }

        // A blank asset of the type asked for; a GameObject (or a component of one) is built from its prefab data (PrefabData).
        internal static Object Asset(Type type, string name, JToken spec)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = PrefabData.Build(name, spec, null, true);
                return type == typeof(Object) || type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (type == typeof(Texture))
            {
                type = typeof(Texture2D);
            }
            if (type.IsAbstract)
            {
                return null;
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static Type FindType(string fullName)
        {
            var context = AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly) ?? AssemblyLoadContext.Default;
            return context.Assemblies.Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
        }
    }
}
