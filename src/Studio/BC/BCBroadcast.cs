/*
 * Scrolls queued broadcast messages from right to left inside BroadcastParent. Show queues a
 * message with its view still null. Each frame, Update gives a view to at most one waiting entry,
 * placed behind the last spawned one, and moves the entries that have views. When an entry leaves
 * the screen, Update returns its view to a pool and re-queues the entry if it has loops left. Init
 * must run before Show, because Show adds to the list that Init creates. _lock guards the shared
 * list, and the component deactivates itself once the list empties.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCBroadcast : MonoBehaviour
    {
        #region Private Variables
        /// <summary>
        /// One queued message: its data, how many passes are left, and its on-screen view, which is
        /// null while the message is waiting or between passes.
        /// </summary>
        private class BroadcastView
        {
            public int LoopsLeft;
            public BroadcastInfo Data;
            public RectTransform View;

            /// <summary>
            /// Moves the view by distance and returns false once its right edge plus a 10-unit
            /// margin is left of x=0, counting that as one finished pass. Example: x=-45 and width
            /// 40 gives -45+40+10=5, so it keeps moving; at x=-51 the result is -1, so LoopsLeft
            /// drops by one.
            /// </summary>
            public bool CanMove(float distance)
            {
                Vector3 pos = View.localPosition;
                pos.x += distance;
                View.localPosition = pos;

                if (pos.x + View.sizeDelta.x + 10 < 0)
                {
                    LoopsLeft--;
                    return false;
                }
                return true;
            }

            public void SetPosX(float x)
            {
                View.localPosition = new Vector3(x, 0, 0);
            }

            /// <summary>
            /// Returns the view's right edge, which Update uses as the spawn x of the next message
            /// so that messages queue up end to end.
            /// </summary>
            public float GetPosX()
            {
                return View.localPosition.x + View.sizeDelta.x;
            }
        }
        #endregion

        #region Editor Fields

        public RectTransform BroadcastParent;
        public GameObject BroadcastPrefab;
        public Transform Start;
        public Transform End;

        #endregion

        #region MonoBehaviour Functions

        private List<BroadcastView> _broadcastMessageList;
        private List<GameObject> _messagePoolList;
        private bool _isInit;
        private float _speed;
        private float _currentPosX;
        private float _posXDefault;
        /// <summary>
        /// Limits how many list entries Update walks per frame; SortBroadcast never reorders these
        /// first entries.
        /// </summary>
        private int _maxBroadcast = 3;
        /// <summary>
        /// The most recently spawned entry; its right edge sets where the next entry appears.
        /// </summary>
        private BroadcastView _lastBroadcatView;
        /// <summary>
        /// Shared by Show and Update, so that adding and sorting never overlap the per-frame walk
        /// over _broadcastMessageList.
        /// </summary>
        private readonly object _lock = new object();

        void Update()
        {
            if (!_isInit) return;

            if (_broadcastMessageList == null) return;
            lock (_lock)
            {
                // Frame-rate independent step: at speed 100 and a frame time of 0.02 s, each view
                // moves 2 units left.
                float distance = Time.deltaTime * _speed;
                int max = 0;
                // The index only advances when an entry stays in place; RemoveAt shifts the next
                // entry into slot i, so advancing there would skip it.
                for (int i = 0; i < _broadcastMessageList.Count;)
                {
                    // max also counts iterations that removed an entry, so on such a frame fewer
                    // entries move.
                    if (++max > _maxBroadcast) break;//Chỉ hiển thị tối đa 3 cái
                    BroadcastView item = _broadcastMessageList[i];

                    if (item.View == null)
                    {

                        // With no previous view (at start, or after the last spawned entry
                        // finished), the message appears at the default x from Init.
                        float posX = _lastBroadcatView == null ? _posXDefault : _lastBroadcatView.GetPosX();
                        GameObject go = InstanceBroadcastGo(item.Data, posX);
                        item.View = go.GetComponent<RectTransform>();
                        _lastBroadcatView = item;
                        // Stopping here limits spawning to one message per frame; the next waiting
                        // entry is placed on a later frame behind this one.
                        break;
                    }
                    else
                    {
                        if (item.CanMove(-distance) == false)
                        {
                            _broadcastMessageList.RemoveAt(i);

                            // An entry with passes left goes back to the tail without a view and
                            // may be moved forward by priority; an entry at zero passes is
                            // dropped.
                            if (item.LoopsLeft > 0)
                            {
                                _broadcastMessageList.Add(item);
                                SortBroadcast();

                            }
                            PushBroadcast(item.View.gameObject);
                            item.View = null;
                            // Clears the anchor so the next spawn falls back to the default x
                            // instead of following a view that was just pooled.
                            if (item == _lastBroadcatView) _lastBroadcatView = null;
                        }
                        else
                        {
                            i++;
                        }
                    }
                }



                // Deactivating the object also stops Update until Show activates it again.
                if (_broadcastMessageList.Count == 0)
                {
                    this.gameObject.SetActive(false);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns any live views to the pool, then starts an empty queue, so calling it again
        /// discards pending messages. The default spawn x is the distance between the Start and End
        /// world positions, and the speed is read from BCConfig.
        /// </summary>
        public void Init()
        {

            if (_messagePoolList == null)
                _messagePoolList = new List<GameObject>();

            if (_broadcastMessageList != null)
                foreach (BroadcastView item in _broadcastMessageList)
                {
                    if (item.View != null)
                    {
                        PushBroadcast(item.View.gameObject);
                    }
                }

            _broadcastMessageList = new List<BroadcastView>();
            _posXDefault = (Start.position - End.position).magnitude;
            _currentPosX = _posXDefault;
            _speed = BCConfig.Api.M_BroadcastSpeed;
            _isInit = true;

        }

        /// <summary>
        /// Activates the component if needed so that Update runs, then queues the message with the
        /// configured loop count. Its view stays null until Update reaches it.
        /// </summary>
        public void Show(BroadcastInfo broadcastInfo)
        {
            lock (_lock)
            {
                if (this.gameObject.activeSelf == false)
                {
                    this.gameObject.SetActive(true);
                }

                _broadcastMessageList.Add(new BroadcastView()
                {
                    LoopsLeft = BCConfig.Api.M_BroadcastMessageLoop,
                    Data = broadcastInfo,
                    View = null
                });
                SortBroadcast();
            }
        }

        //// Sort list broadcast theo priority
        private void SortBroadcast()
        {
            // With _maxBroadcast 3, lists of 5 or fewer keep insertion order. Longer lists get a
            // selection-style pass from index 3 onward that swaps any later entry with strictly
            // higher Priority forward. Update only reaches the first _maxBroadcast indices, so the
            // entries being swapped are all still waiting for a view.
            if (_broadcastMessageList.Count <= (_maxBroadcast + 2)) return;

            // Moves higher-priority entries toward the tail region's front.
            for (int i = _maxBroadcast; i < _broadcastMessageList.Count - 1; i++)
            {
                for (int j = i + 1; j < _broadcastMessageList.Count; j++)
                {
                    if (_broadcastMessageList[j].Data.Priority > _broadcastMessageList[i].Data.Priority)
                    {
                        //Hoán đổi
                        BroadcastView temp = _broadcastMessageList[i];
                        _broadcastMessageList[i] = _broadcastMessageList[j];
                        _broadcastMessageList[j] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Takes a pooled or new object and places it 10 units past posX, the same gap CanMove
        /// allows at the left edge. It sets the message text and makes the object clickable only
        /// when the broadcast has a UrlLink. The Text and Button components are used further down
        /// even when the earlier lookups returned null.
        /// </summary>
        private GameObject InstanceBroadcastGo(BroadcastInfo broadcastInfo, float posX)
        {
            GameObject go = GetBroadcastPrefab();
            go.transform.SetParent(BroadcastParent, false);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(posX + 10, 0, 0);
            go.SetActive(true);

            Text txt = go.GetComponent<Text>();
            if (txt != null) txt.text = broadcastInfo.Message;

            Button btn = go.GetComponent<Button>();
            if (btn != null)
            {
                // Copies the link into a local so the click handler opens the URL this message had
                // at spawn time.
                string urlTemp = broadcastInfo.UrlLink;
                BCUtils.AddClickListener(btn, GetType().Name, delegate
                {
                    if (!string.IsNullOrEmpty(urlTemp))
                    {
                        Utils.OpenURL(urlTemp);
                    }
                });
            }

            // With no link, both raycasts and the button are off, so a reused pooled object does
            // not keep a clickable state from its previous message.
            txt.raycastTarget = !string.IsNullOrEmpty(broadcastInfo.UrlLink);
            btn.enabled = !string.IsNullOrEmpty(broadcastInfo.UrlLink);
            return go;
        }

        // return a GameObject
        private GameObject GetBroadcastPrefab()
        {
            // Takes the first pooled object; a new instance is created only when the pool is
            // empty.
            GameObject broadcastPrefab = null;
            if (_messagePoolList.Count > 0)
            {
                broadcastPrefab = _messagePoolList[0];
                _messagePoolList.RemoveAt(0);
            }
            if (broadcastPrefab == null)
                broadcastPrefab = GameObject.Instantiate(BroadcastPrefab);

            return broadcastPrefab;
        }

        // push broadcast gameObject to list
        private void PushBroadcast(GameObject go)
        {
            // Pooled objects are hidden and kept for reuse rather than destroyed.
            go.SetActive(false);
            _messagePoolList.Add(go);
        }
        #endregion

    }
}
