// Stand-in for the serialized data of a Unity prefab or scene: what an asset's objects hold that no art can say.
//
// An object: { "scripts": ["<Full.Type>", ...] or {"<Full.Type>": {"<field>": value, ...}},
//   "children": {"<name or a/b path>": object, ...} or [object with "name", ...],
//   "tag": "Fish", "layer": "Fish", "active": false, "pos": [x, y(, z)], "size": [w, h] (RectTransform sizeDelta),
//   "collider": {"size": [x, y, z], "trigger": true}, "clips": {"<clip>": seconds, ...} (the Animation's clips, first is
//   the default), "onClick" / "onValueChanged": [{"call": "<path>:<Full.Type>.<Method>", "arg": value}, ...] (the calls
//   Unity stores in a Button's or Toggle's event) }.
// A value is plain JSON: numbers, strings, bools, enums by name, [x, y(, z)] for vectors, {field: value} for a
// serializable class, a list for a List or array; "@<path>" is the asset's own object at that path ("@" its root), or
// that object's component of the field's type. Fields left null get blank placeholders (Placeholders.Fill).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PrefabData
    {
        // Builds the object tree of spec; a scene's root (asset false) stays inactive for the caller to activate.
        public static GameObject Build(string name, JToken spec, Transform parent, bool asset)
        {
            var built = new List<(GameObject go, JObject spec)>();
            var root = new GameObject(name, asset, true);
            if (!asset)
            {
                root.SetActive(false);
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            Placeholders.deferred++;
            try
            {
                Layout(root, spec as JObject ?? new JObject { ["scripts"] = spec ?? new JArray() }, built);
                foreach (var (go, s) in built)
                {
                    Configure(root, go, s);
                }
            }
            finally
            {
                Placeholders.deferred--;
            }
            foreach (var (go, _) in built)
            {
                foreach (var c in go.components.ToArray())
                {
                    Placeholders.Fill(c);
                }
            }
            return root;
        }

        static void Layout(GameObject go, JObject spec, List<(GameObject, JObject)> built)
        {
            built.Add((go, spec));
            go.tag = (string)spec["tag"] ?? go.tag;
            if (spec["layer"] != null)
            {
                go.layer = spec["layer"].Type == JTokenType.String ? LayerMask.NameToLayer((string)spec["layer"]) : (int)spec["layer"];
            }
            if (spec["pos"] != null)
            {
                go.transform.localPosition = (Vector3)Vector(spec["pos"]);
            }
            if (spec["size"] != null && go.transform is RectTransform rect)
            {
                rect.sizeDelta = (Vector2)Vector(spec["size"]);
            }
            var scripts = spec["scripts"] is JObject withValues ? withValues.Properties().Select(p => p.Name) : spec["scripts"]?.Values<string>() ?? Enumerable.Empty<string>();
            foreach (var script in scripts)
            {
                var type = Placeholders.FindType(script);
                if (type == null)
                {
                    Debug.LogWarning("Unknown script " + script + " on " + go.name);
                }
                else
                {
                    go.AddComponent(type);
                }
            }
            var children = spec["children"] is JArray list ? list.Select(c => ((string)c["name"], (JObject)c)) : ((JObject)spec["children"])?.Properties().Select(p => (p.Name, (JObject)p.Value));
            foreach (var (path, child) in children ?? Enumerable.Empty<(string, JObject)>())
            {
                var t = go.transform;
                foreach (var segment in path.Split('/'))
                {
                    t = t.children.FirstOrDefault(c => c.name == segment) ?? Placeholders.Child(t.gameObject, segment, 0).transform;
                }
                t.gameObject.SetActive((bool?)child["active"] ?? true);
                Layout(t.gameObject, child, built);
            }
            if (spec["active"] != null && go.transform.parent == null && go.isAsset)
            {
                go.SetActive((bool)spec["active"]);
            }
        }

        static void Configure(GameObject root, GameObject go, JObject spec)
        {
            foreach (var script in (spec["scripts"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                var type = Placeholders.FindType(script.Name);
                var component = type == null ? null : go.components.FirstOrDefault(type.IsInstanceOfType);
                foreach (var value in component == null ? Enumerable.Empty<JProperty>() : ((JObject)script.Value).Properties())
                {
                    Set(root, component, value.Name, value.Value);
                }
            }
            if (spec["collider"] is JObject collider)
            {
                var box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
                box.size = collider["size"] != null ? (Vector3)Vector(collider["size"]) : box.size;
                box.isTrigger = (bool?)collider["trigger"] ?? false;
            }
            foreach (var clip in (spec["clips"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                go.GetComponent<Animation>().AddClip(clip.Name, (float)clip.Value);
            }
            foreach (var calls in new[] { "onClick", "onValueChanged" })
            {
                foreach (JObject call in spec[calls] ?? new JArray())
                {
                    var text = (string)call["call"];
                    int colon = text.IndexOf(':'), dot = text.LastIndexOf('.');
                    var type = Placeholders.FindType(text.Substring(colon + 1, dot - colon - 1));
                    var target = Resolve(root, "@" + text.Substring(0, colon), type);
                    var selectable = go.components.FirstOrDefault(c => c.GetType().GetProperty(calls) != null) ?? go.AddComponent(calls == "onClick" ? typeof(UI.Button) : typeof(UI.Toggle));
                    var unityEvent = (Events.UnityEventBase)selectable?.GetType().GetProperty(calls).GetValue(selectable);
                    if (target == null || unityEvent == null)
                    {
                        Debug.LogWarning("No target or event for " + calls + " " + text + " on " + go.name);
                        continue;
                    }
                    unityEvent.AddPersistentCall(target, text.Substring(dot + 1), call["arg"]?.ToObject<object>());
                }
            }
        }

        // Sets a serialized field (or the field behind a property) of a component from its JSON value.
        static void Set(GameObject root, object target, string name, JToken json)
        {
            var field = Placeholders.Fields(target.GetType()).FirstOrDefault(f => f.Name == name || f.Name == "<" + name + ">k__BackingField" || f.Name == "m_" + char.ToUpperInvariant(name[0]) + name.Substring(1));
            if (field == null)
            {
                Debug.LogWarning(target.GetType().FullName + " has no field " + name);
                return;
            }
            field.SetValue(target, Convert(root, json, field.FieldType));
        }

        static object Convert(GameObject root, JToken json, Type type)
        {
            if (json.Type == JTokenType.Null)
            {
                return null;
            }
            if (json.Type == JTokenType.String && ((string)json).StartsWith("@") && typeof(Object).IsAssignableFrom(type))
            {
                return Resolve(root, (string)json, type);
            }
            var elementType = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (elementType != null && json is JArray items)
            {
                var values = items.Select(i => Convert(root, i, elementType)).ToArray();
                var list = type.IsArray ? Array.CreateInstance(elementType, values.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < values.Length; i++)
                {
                    if (type.IsArray)
                    {
                        list[i] = values[i];
                    }
                    else
                    {
                        list.Add(values[i]);
                    }
                }
                return list;
            }
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                var v = Vector(json);
                return type == typeof(Vector2) ? (object)(Vector2)v : v;
            }
            if (json is JObject fields && !type.IsPrimitive && type != typeof(string))
            {
                var value = Activator.CreateInstance(type, true);
                foreach (var p in fields.Properties())
                {
                    Set(root, value, p.Name, p.Value);
                }
                return value;
            }
            return type.IsEnum && json.Type == JTokenType.String ? Enum.Parse(type, (string)json) : json.ToObject(type);
        }

        // "@a/b": the object at that path under the root (created as a placeholder when missing), or its component of the type.
        static Object Resolve(GameObject root, string reference, Type type)
        {
            var path = reference.Substring(1);
            var go = path.Length == 0 ? root : root.transform.Find(path).gameObject;
            return type == null ? null : type == typeof(GameObject) || type == typeof(Object) ? go : typeof(Transform).IsAssignableFrom(type) ? go.transform : go.GetComponent(type);
        }

        static Vector3 Vector(JToken json)
        {
            var v = json.Values<float>().ToArray();
            return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
        }
    }
}
