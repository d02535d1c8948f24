// Stand-in for a developer scene's object that starts the demo battle: nothing in the game calls ShowBattleDemo(true, ...).
using UnityEngine;

namespace Player
{
    public class DemoBattleStart : MonoBehaviour
    {
        // The button's stored call (battle_demo_scene.json).
        public void Show() => BCViewHelper.Api.ShowBattleDemo(true, null, "Central");
    }
}
