using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// A fish carried by a bone of a BCFishPath. BCNFish and BCBFish fill it from the server's fish
    /// and boss info.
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

        public void Init(int fishKind, float speed, bool isScaleDistance)
        {
            FishKind = fishKind;
            // TODO: battle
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

        public void AddFishEffect(SkillItemData skill)
        {
            // TODO: battle
        }

        public void PlaySwim()
        {
            // TODO: battle
        }

        public void PlayFun(string funName)
        {
            // TODO: battle
        }

        public void PlayBulletHit()
        {
            // TODO: battle
        }

        public void PlayDie()
        {
            // TODO: battle
        }

        public void Disappear()
        {
            // TODO: battle
        }

        public void TopFlip(bool isFlip)
        {
            // TODO: battle
        }

        public void Destroy()
        {
            // TODO: battle
        }
    }
}
