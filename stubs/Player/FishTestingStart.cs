// Stand-in for a developer scene's object that opens the fish testing tool: the Battle layer's "BattleTest" view.
using UnityEngine;

namespace Player
{
    public class FishTestingStart : MonoBehaviour
    {
        // The button's stored call (fishtest_scene.json, battle_demo_scene.json); BCFishTesting.Back hides the view.
        public void Show() => BCViewHelper.Api.Battle.Show("BattleTest");
    }
}
