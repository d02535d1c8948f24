// Stand-in for UnityEngine.EventSystems.EventSystem: raycasts the active UI Graphics under a screen point and delivers taps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;

        /// <summary>
        /// Unlike Unity, where current stays null until an EventSystem is enabled, this getter
        /// creates a persistent EventSystem object on first use when none is registered.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    var go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    s_Current = go.AddComponent<EventSystem>();
                }
                return s_Current;
            }
        }

        void OnEnable()
        {
            if (s_Current == null)
            {
                s_Current = this;
            }
        }

        void OnDisable()
        {
            if (s_Current == this)
            {
                s_Current = null;
            }
        }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        /// <summary>
        /// Raycasts afresh at the mouse position, or at the touch with this finger id, instead of
        /// reading the pointer state the input module keeps as Unity does.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector2 position = Input.mousePosition;
            foreach (Touch touch in Input.touches)
            {
                if (touch.fingerId == pointerId)
                {
                    position = touch.position;
                }
            }
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, results);
            return results.Count > 0;
        }

        /// <summary>
        /// Unlike Unity, no raycaster modules are asked: every active Graphic whose world rectangle
        /// holds the screen point moved by half the screen size is a hit, ordered by canvas sorting
        /// order then hierarchy position, and each result carries only its gameObject.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var world = new Vector2(eventData.position.x - Screen.width / 2f, eventData.position.y - Screen.height / 2f);
            var hits = FindObjectsOfType<Graphic>()
                .Where(g => g.isActiveAndEnabled && g.raycastTarget && g.rectTransform != null && Contains(g.rectTransform, world)
                    && BlocksRaycasts(g.transform))
                .OrderByDescending(g => SortingOrder(g.transform))
                .ThenByDescending(g => HierarchyPath(g.transform), Comparer<List<int>>.Create(ComparePaths));
            foreach (Graphic hit in hits)
            {
                raycastResults.Add(new RaycastResult { gameObject = hit.gameObject });
            }
        }

        // Taps the UI at a screen point as a pointer press and release would: down, then click on the pressed object.
        public void SimulateTap(Vector2 screenPosition)
        {
            var data = new PointerEventData(this) { position = screenPosition };
            var results = new List<RaycastResult>();
            RaycastAll(data, results);
            if (results.Count == 0)
            {
                return;
            }
            GameObject target = results[0].gameObject;
            GameObject pressed = Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data)) ?? HandlerOf<IPointerClickHandler>(target);
            if (pressed != null && HandlerOf<IPointerClickHandler>(target) == pressed)
            {
                Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
            }
        }

        // A click on the object itself, as a press and release on it: pointer down, then click.
        public void SimulateClick(GameObject target)
        {
            var data = new PointerEventData(this) { position = Input.mousePosition };
            Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Execute<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        static bool Contains(RectTransform rt, Vector2 point)
        {
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            Vector2 min = Vector2.Min(corners[0], corners[2]);
            Vector2 max = Vector2.Max(corners[0], corners[2]);
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }

        static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                    {
                        return false;
                    }
                    if (group.enabled && group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        static int SortingOrder(Transform t)
        {
            Canvas[] canvases = t.GetComponentsInParent<Canvas>();
            Canvas sorting = canvases.FirstOrDefault(c => c.overrideSorting) ?? canvases.LastOrDefault();
            return sorting != null ? sorting.sortingOrder : 0;
        }

        static List<int> HierarchyPath(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent)
            {
                path.Insert(0, t.GetSiblingIndex());
            }
            return path;
        }

        static int ComparePaths(List<int> a, List<int> b)
        {
            for (int i = 0; i < Math.Min(a.Count, b.Count); i++)
            {
                if (a[i] != b[i])
                {
                    return a[i].CompareTo(b[i]);
                }
            }
            return a.Count.CompareTo(b.Count);
        }

        static bool IsLive(Component c) => !(c is Behaviour b) || b.isActiveAndEnabled;

        static GameObject HandlerOf<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.GetComponents<T>().Any(h => IsLive(h as Component)))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static GameObject Execute<T>(GameObject go, Action<T> handle) where T : class
        {
            GameObject handler = HandlerOf<T>(go);
            if (handler != null)
            {
                foreach (T h in handler.GetComponents<T>().Where(h => IsLive(h as Component)))
                {
                    try
                    {
                        handle(h);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            return handler;
        }
    }
}
