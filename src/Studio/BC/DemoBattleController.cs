using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// Runs the demo battle beside the battle controller on the battle view. Api is the enabled
    /// instance, null when the view is off. In the DEMO state BCFishPath hands it the demo's paths
    /// and fish; they go with the view.
    /// </summary>
    public class DemoBattleController : MonoBehaviour
    {
        public static DemoBattleController Api;

        public bool IsReadyDemo;

        private readonly Dictionary<int, BCFish> _fishManager = new Dictionary<int, BCFish>();
        private readonly List<BCFishPath> _pathManager = new List<BCFishPath>();

        void OnEnable()
        {
            Api = this;
        }

        void OnDisable()
        {
            Api = null;
            foreach (var path in _pathManager)
            {
                if (path != null)
                {
                    path.Destroy();
                }
            }
            foreach (var fish in _fishManager.Values)
            {
                if (fish != null)
                {
                    fish.Destroy();
                }
            }
            _pathManager.Clear();
            _fishManager.Clear();
        }

        public void AddFish(BCFish bcFish)
        {
            if (bcFish != null && !_fishManager.ContainsKey(bcFish.FishId))
            {
                _fishManager.Add(bcFish.FishId, bcFish);
            }
        }

        public void AddPathFish(BCFishPath bcPath)
        {
            if (!_pathManager.Contains(bcPath))
            {
                _pathManager.Add(bcPath);
            }
        }

        public void RemovePathFish(BCFishPath bcPath)
        {
            _pathManager.Remove(bcPath);
        }
    }
}
