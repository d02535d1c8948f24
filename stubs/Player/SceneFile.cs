// Stand-in for a Unity scene file: {"objects": [{"name", and the prefab data of an object (stubs/UnityEngine/PrefabData.cs)}]} laid out as blank placeholders.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Player
{
    public static class SceneFile
    {
        // Builds every object inactive, gives the scripts the settings' inspector values, then activates the roots (Awake, OnEnable).
        public static void Load(string path, JObject inspector)
        {
            var roots = JObject.Parse(File.ReadAllText(path))["objects"].Select(o => (spec: (JObject)o, go: PrefabData.Build((string)o["name"], o, null, false))).ToArray();
            foreach (var entry in inspector.Properties())
            {
                var script = roots.SelectMany(r => r.go.GetComponentsInChildren<MonoBehaviour>(true)).FirstOrDefault(m => m.GetType().FullName == entry.Name);
                if (script == null)
                {
                    Debug.LogWarning("Settings: no script " + entry.Name + " in the scene");
                    continue;
                }
                foreach (var value in ((JObject)entry.Value).Properties())
                {
                    var field = script.GetType().GetField(value.Name);
                    if (field == null)
                    {
                        Debug.LogWarning("Settings: " + entry.Name + " has no field " + value.Name);
                    }
                    else
                    {
                        field.SetValue(script, value.Value.ToObject(field.FieldType));
                    }
                }
            }
            foreach (var (spec, go) in roots)
            {
                go.SetActive((bool?)spec["active"] ?? true);
            }
        }
    }
}
