/*
 * Drives a two-layer scrolling battle backdrop. Each frame, the back and front image strips move
 * right at MaxWidth divided by TimeBack or TimeFront, and a strip that passes x 1280 is moved
 * behind the leftmost strip so the scroll loops. Init starts LoadResource, which waits for the
 * back sprite and then the front sprite named by BackgroundId. It then requests a bubble effect
 * for every anchor and, if enabled, an environment effect, loading at most once per component.
 * BackgroundFadeAway activates the fader, and Update then steps its alpha toward 0.4 or down to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class BCBattleBackground : MonoBehaviour
    {
    	public List<UnityEngine.UI.Image> BackList;
    	public List<UnityEngine.UI.Image> FrontList;
    	public List<Transform> BubblePosList;
        public UnityEngine.UI.Image Fader;

        /// <summary>
        /// Width of one strip in local units. It is the distance covered in TimeBack or TimeFront
        /// seconds, and the offset used when a strip wraps.
        /// </summary>
        public int MaxWidth = 2878;

        /// <summary>
        /// Chooses the "battle_back_" and "battle_front_" sprite names. Changing it after the first
        /// load has no effect, because _isLoaded skips any reload.
        /// </summary>
        public int BackgroundId = 2;

        public float TimeBack;
        public float TimeFront;

        public bool HasEvironmentFx;

        bool _isLoaded;
        private bool _fade;
        
        void Update()
        {
            UpdatePosition();

            // Alpha moves 0.01 per frame, so timing depends on frame rate; going from 0 to 0.4
            // takes about 40 frames. Because of the early returns, the fader is hidden only on a
            // later frame once alpha is at 0 and _fade is false. With _fade true, it stays visible
            // at about 0.4.
            if (Fader.gameObject.activeInHierarchy)
            {
                if (_fade)
                {
                    if (Fader.color.a < 0.4f)
                    {
                        Fader.color += new Color(0, 0, 0, 0.01f);
                        return;
                    }
                }

                if (!_fade)
                {
                    if (Fader.color.a > 0)
                    {
                        Fader.color -= new Color(0, 0, 0, 0.01f);
                        return;
                    }
                }

                if (!_fade)
                {
                    if (Fader.color.a <= 0)
                    {
                        Fader.gameObject.SetActive(false);
                    }
                }
            }
        }

        public void Init(System.Action onCompleteAction)
        {
            StartCoroutine(LoadResource(onCompleteAction));
        }

        public IEnumerator LoadResource(System.Action onCompleteAction)
        {
            if (_isLoaded == false)
            {
                // Yielding on the nested coroutine waits for this load to finish before the front
                // sprite is requested. The callback gives the same sprite to every image in the
                // list.
                yield return StartCoroutine(BCResource.Api.LoadAsset2D("battle_back_" + BackgroundId.ToString(), (Sprite sprite) =>
                {
                    foreach (var item in BackList)
                    {
                        item.sprite = sprite;
                    }
                }));

                yield return StartCoroutine(BCResource.Api.LoadAsset2D("battle_front_" + BackgroundId.ToString(), (Sprite sprite) =>
                {
                    foreach (var item in FrontList)
                    {
                        item.sprite = sprite;
                    }
                }));

                // This request is not yielded on, so _isLoaded and onCompleteAction may be set or
                // run before the bubbles exist.
                BCCache.Api.GetEffectPrefabAsync("BubbleFX", (GameObject prefab) =>
                {
                    foreach(var item in BubblePosList)
                    {
                        var temp = Instantiate(prefab);
                        temp.transform.SetParent(item, false);
                        temp.transform.localPosition = Vector3.zero;
                        temp.SetActive(true);
                    }
                });

                if(HasEvironmentFx)
                {
                    BCCache.Api.GetEffectPrefabAsync("BattleEnvironmentFX", (GameObject prefab) =>
                    {
                        var temp = Instantiate(prefab);
                        temp.transform.SetParent(transform, false);
                        temp.transform.localPosition = Vector3.zero;
                        temp.transform.localPosition = new Vector3(0f, 0f, -890f);
                        temp.SetActive(true);
                    });
                }

                _isLoaded = true;
            }

            // Runs on every call, including calls made after the resources are already loaded.
            if (onCompleteAction != null)
            {
                onCompleteAction.Invoke();
            }
        }

        public void BackgroundFadeAway(bool isFade)
        {
            // True fades toward 0.4 alpha; false fades out and then hides the fader. Activating it
            // lets Update resume stepping the alpha.
            _fade = isFade;
            Fader.gameObject.SetActive(true);
        }

        void UpdatePosition()
        {
            // Example: with MaxWidth 2878 and TimeBack 20, strips move 143.9 units per second.
            for (int i = 0; i < BackList.Count; i++)
            {
                var pos = BackList[i].rectTransform.localPosition;
                pos.x += Time.deltaTime * (MaxWidth / TimeBack);

                bool swap = false;
                // Only the last strip is tested, so the list must stay ordered left to right. A
                // wrapped strip is placed MaxWidth left of the first strip, plus 2 (4 for the
                // front layer), so the two overlap slightly.
                if (i == BackList.Count - 1 && pos.x > 1280)
                {
                    pos.x = BackList[0].rectTransform.localPosition.x - MaxWidth + 2;
                    swap = true;
                }
                var temp = BackList[i];
                temp.rectTransform.localPosition = pos;
                if (swap)
                {
                    // Since i is the last index, moving the strip to index 0 ends the loop without
                    // skipping or repeating any strip this frame.
                    BackList.RemoveAt(i);
                    BackList.Insert(0, temp);
                }
            }

            for (int i = 0; i < FrontList.Count; i++)
            {
                var pos = FrontList[i].rectTransform.localPosition;
                pos.x += Time.deltaTime * (MaxWidth / TimeFront);

                bool swap = false;
                if (i == FrontList.Count - 1 && pos.x > 1280)
                {
                    pos.x = FrontList[0].rectTransform.localPosition.x - MaxWidth + 4;
                    swap = true;
                }
                var temp = FrontList[i];
                temp.rectTransform.localPosition = pos;
                if (swap)
                {
                    FrontList.RemoveAt(i);
                    FrontList.Insert(0, temp);
                }
            }
        }
    }
}
