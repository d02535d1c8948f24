using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// A fish carried by a bone of a BCFishPath. BCNFish and BCBFish fill it from the server's fish
    /// and boss info. Its asset carries FishSize, a box collider, layer and tag "Fish"; it lives as
    /// long as its path and goes back to the pool after.
    /// </summary>
    public class BCFish : MonoBehaviour
    {
        public int FishId;
        public int FishKind;
        public FISH_SIZE FishSize;
        public FISH_STATE CurrentState;
        public bool IsBoss;
        public bool HasItem;
        public bool HasFishGame;
        public int FishGoldEffect;

        private BCFishPath _path;
        private string _poolName;

        /// <summary>
        /// Sized from the fish wiki (rect and collider), hittable on layer "Fish", swimming.
        /// </summary>
        public void Init(int fishKind, float speed, bool isScaleDistance)
        {
            FishKind = fishKind;
            // A kind with no wiki entry is loaded by its kind number (see BCFishPath.DrawFish) and
            // keeps its asset's size.
            BCCache.Api.DataConfig.FishWiki.TryGetValue(fishKind, out var fishWiki);
            _poolName = (fishWiki != null ? fishWiki.Asset3D : fishKind.ToString()) + (IsBoss ? "_gold" : string.Empty);
            // The wiki size is on screen: the path's scale is taken out of it.
            var pathScale = transform.parent.lossyScale;
            var size = fishWiki != null ? new Vector2(fishWiki.Size.x / pathScale.x, fishWiki.Size.y / pathScale.y) : GetComponent<RectTransform>().sizeDelta;
            GetComponent<RectTransform>().sizeDelta = size;
            var box = GetComponent<BoxCollider>();
            box.size = new Vector3(size.x, size.y, box.size.z);
            gameObject.layer = LayerMask.NameToLayer("Fish");
            gameObject.tag = "Fish";
            CurrentState = default(FISH_STATE);
            PlaySwim();
        }

        public void SetPathFish(BCFishPath path)
        {
            _path = path;
        }

        public BCFishPath GetPathFish()
        {
            return _path;
        }

        /// <summary>
        /// The four world corners of the fish's rect, as RectTransform.GetWorldCorners gives them.
        /// </summary>
        public List<Vector2> GetRect()
        {
            var corners = new Vector3[4];
            GetComponent<RectTransform>().GetWorldCorners(corners);
            var rect = new List<Vector2>();
            foreach (var corner in corners)
            {
                rect.Add(corner);
            }

            return rect;
        }

        /// <summary>
        /// A skill's effect shown on the fish for the skill's duration.
        /// </summary>
        public void AddFishEffect(SkillItemData skill)
        {
            BCObjectPool.Api.GetSkillAsync(skill.Asset_Skill, (effect) =>
            {
                effect.transform.SetParent(transform, false);
                effect.SetActive(true);
                StartCoroutine(BCObjectPool.Api.DelayPushSkill(skill.AffectDuration, skill.Asset_Skill, effect));
            });
        }

        public void PlaySwim()
        {
            GetComponent<Animation>().Play("swim");
        }

        public void PlayFun(string funName)
        {
            GetComponent<Animation>().Play(funName);
        }

        public void PlayBulletHit()
        {
            GetComponent<Animation>().Play("hit");
        }

        /// <summary>
        /// Caught: no longer hittable nor in the battle's registry; gone after its die clip.
        /// </summary>
        public void PlayDie()
        {
            CurrentState = FISH_STATE.DIE;
            gameObject.layer = 0;
            if (BCBattleController.Api != null)
            {
                BCBattleController.Api.RemoveFish(this);
            }
            var animation = GetComponent<Animation>();
            animation.Play("die");
            StartCoroutine(DestroyAfter(animation["die"].length));
        }

        /// <summary>
        /// Leaving the sea: no longer hittable.
        /// </summary>
        public void Disappear()
        {
            CurrentState = FISH_STATE.DISAPEAR;
            gameObject.layer = 0;
        }

        /// <summary>
        /// Turned upside down in a flipped view.
        /// </summary>
        public void TopFlip(bool isFlip)
        {
            transform.localRotation = Quaternion.Euler(isFlip ? 180 : 0, 0, 0);
        }

        /// <summary>
        /// Back to the pool, off its path and, while the battle runs, out of its registry (the
        /// battle's own teardown clears that itself). A fish already pooled stays so.
        /// </summary>
        public void Destroy()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            if (BCBattleController.Api != null && BCBattleController.Api.isActiveAndEnabled && BCBattleController.Api.FishManager.ContainsKey(FishId) && BCBattleController.Api.FishManager[FishId] == this)
            {
                BCBattleController.Api.RemoveFish(this);
            }
            var path = _path;
            _path = null;
            if (path != null)
            {
                path.RemoveFish(this);
            }
            BCObjectPool.Api.PushFish(_poolName, gameObject);
        }

        private IEnumerator DestroyAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Destroy();
        }
    }
}
