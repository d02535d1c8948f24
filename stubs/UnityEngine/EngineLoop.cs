// Stand-in for Unity's player loop: the frame the host advances (Start, FixedUpdate, Update, coroutines, LateUpdate, destroys).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> toDestroy = new List<(Object, float)>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static float fixedAccumulator;
        internal static bool quitPending;
        internal static bool quitCancelled;
        static TextWriter output = TextWriter.Synchronized(Console.Out);

        // Where Debug.Log* and OpenURL write.
        public static TextWriter Output
        {
            get => output;
            set => output = TextWriter.Synchronized(value);
        }

        // Set once the game has called Application.Quit and no OnApplicationQuit cancelled it.
        public static bool HasQuit { get; private set; }

        // dataFolder is Application.persistentDataPath.
        public static void Start(string dataFolder) => Application.persistentDataPath = Path.GetFullPath(dataFolder);

        // Runs one frame of deltaTime seconds.
        public static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            while (posted.TryDequeue(out var action))
            {
                Guard(action);
            }
            Input.NextFrame();
            foreach (var b in behaviours.ToArray())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Messages.Send(b, "Start", null);
                }
            }
            fixedAccumulator += Time.deltaTime;
            // At most five fixed steps run per frame, and the clamp after the loop drops any
            // backlog beyond one step. Unity bounds catch-up by its maximum allowed timestep
            // instead, so a long frame can run fewer FixedUpdate calls here.
            for (int steps = 0; fixedAccumulator >= Time.fixedDeltaTime && steps < 5; steps++)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.UpdateTriggers();
            }
            fixedAccumulator = Math.Min(fixedAccumulator, Time.fixedDeltaTime);
            CallAll("Update");
            StepCoroutines();
            CallAll("LateUpdate");
            foreach (var entry in toDestroy.Where(e => e.due <= Time.time).ToArray())
            {
                toDestroy.Remove(entry);
                if (entry.obj)
                {
                    DestroyNow(entry.obj);
                }
            }
            if (quitPending)
            {
                quitPending = false;
                quitCancelled = false;
                CallAll("OnApplicationQuit", false);
                HasQuit = !quitCancelled;
            }
        }

        // Ends the run: OnApplicationQuit (unless the game quit itself), saved prefs, every object destroyed.
        public static void Shutdown()
        {
            if (!HasQuit)
            {
                CallAll("OnApplicationQuit", false);
            }
            PlayerPrefs.Save();
            foreach (var go in roots.ToArray())
            {
                DestroyNow(go);
            }
        }

        // A tap at screen point (x, y): the mouse button is down on the next frame.
        public static void Tap(float x, float y) => Input.QueueTap(x, y);

        // A blank placeholder object, as the objects of a scene file or an asset are.
        public static GameObject Placeholder(string name, Transform parent) => Placeholders.Child(parent?.gameObject, name, 0);

        // A type of the game or the engine by its full name.
        public static Type FindType(string fullName) => Placeholders.FindType(fullName);

        // Every active object with its path from its root ("Root/Child/Grandchild"), in hierarchy order.
        public static IEnumerable<(string path, GameObject go)> ActiveObjects()
        {
            foreach (var root in roots.ToArray())
            {
                foreach (var entry in Paths(root, root.name))
                {
                    yield return entry;
                }
            }
        }

        static IEnumerable<(string, GameObject)> Paths(GameObject go, string path)
        {
            if (!go.activeInHierarchy)
            {
                yield break;
            }
            yield return (path, go);
            foreach (var child in go.transform.children.ToArray())
            {
                foreach (var entry in Paths(child.gameObject, path + "/" + child.name))
                {
                    yield return entry;
                }
            }
        }

        internal static void Post(Action action) => posted.Enqueue(action);

        // Runs game code as the engine does: an exception is logged and the frame goes on.
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void CallAll(string message, bool needsStart = true)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.isActiveAndEnabled && (b.started || !needsStart))
                {
                    Messages.Send(b, message, null);
                }
            }
        }

        static void StepCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && c.Ready)
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.components.ToArray())
            {
                if (go.activeInHierarchy != nowActive)
                {
                    return;
                }
                if (c is Behaviour b && !b.destroyed)
                {
                    if (nowActive)
                    {
                        Enable(b);
                    }
                    else
                    {
                        Disable(b);
                        StopCoroutines(b);
                    }
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy == nowActive)
                {
                    ActiveChanged(child.gameObject, nowActive);
                }
            }
        }

        internal static void Enable(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, "Awake", null);
            }
            if (b.enabled && !b.enableSent && b.go.activeInHierarchy && !b.destroyed)
            {
                b.enableSent = true;
                Messages.Send(b, "OnEnable", null);
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b.enableSent)
            {
                b.enableSent = false;
                Messages.Send(b, "OnDisable", null);
            }
        }

        static void StopCoroutines(Behaviour b)
        {
            foreach (var c in coroutines.Where(c => c.owner == b))
            {
                c.done = true;
            }
        }

        internal static void DestroyLater(Object obj, float t) => toDestroy.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    go.SetActive(false);
                }
                foreach (var child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var c in go.components.ToArray())
                {
                    Remove(c);
                }
                go.transform.Detach();
            }
            else if (obj is Component c)
            {
                Remove(c);
                c.go.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static void Remove(Component c)
        {
            // Removal sends OnDisable but never OnDestroy, which Unity sends to a destroyed script
            // whose object had been active.
            if (c is Behaviour b)
            {
                Disable(b);
                StopCoroutines(b);
                behaviours.Remove(b);
            }
            if (c is Collider col)
            {
                Physics.colliders.Remove(col);
            }
            c.destroyed = true;
        }
    }
}
