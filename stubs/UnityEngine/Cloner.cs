// Stand-in for Unity's Instantiate of a GameObject tree: components and serialized fields copied, references inside the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            var clone = Build(src, null, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map, 0);
                }
            }
            return clone;
        }

        static GameObject Build(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false, src.isPlaceholder) { fieldDepth = src.fieldDepth, layer = src.layer, tag = src.tag };
            if (src.transform is RectTransform && !(go.transform is RectTransform))
            {
                go.transform.ReplaceWith(new RectTransform());
            }
            src.transform.CopyTo(go.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent == null)
            {
                go.SetActive(false);
            }
            else
            {
                go.transform.SetParent(parent, false);
                go.SetActive(src.activeSelf);
            }
            foreach (var c in src.components.Skip(1))
            {
                var copy = go.AddComponentRaw(c.GetType());
                map[c] = copy;
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).enabled = b.enabled;
                }
            }
            foreach (var child in src.transform.children.ToArray())
            {
                Build(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Placeholders.Fields(src.GetType()))
            {
                bool core = f.DeclaringType.Assembly == typeof(Object).Assembly && f.DeclaringType.Namespace == typeof(Object).Namespace;
                if ((core ? !f.IsDefined(typeof(NonSerializedAttribute), false) : Placeholders.IsSerialized(f)) && TryCopy(f.GetValue(src), map, depth, out var value))
                {
                    f.SetValue(dst, value);
                }
            }
        }

        static bool TryCopy(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            // A null field stays null in the copy, while Unity's serializer turns a null array,
            // list or serializable-class field into an empty or new one when it clones.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            if (value is Delegate || depth > 8)
            {
                return false;
            }
            if (value is Object o)
            {
                result = map.TryGetValue(o, out var mapped) ? mapped : o;
                return true;
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (!TryCopy(array.GetValue(i), map, depth + 1, out var element))
                    {
                        return false;
                    }
                    copy.SetValue(element, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    if (!TryCopy(item, map, depth + 1, out var element))
                    {
                        return false;
                    }
                    list.Add(element);
                }
                result = list;
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || value is IEnumerable)
            {
                return false;
            }
            object fresh;
            try
            {
                fresh = Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                fresh = RuntimeHelpers.GetUninitializedObject(type);
            }
            CopyFields(value, fresh, map, depth + 1);
            result = fresh;
            return true;
        }
    }
}
