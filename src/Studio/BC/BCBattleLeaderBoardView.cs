using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The room leaderboard on the right side of the battle screen.
    /// </summary>
    public class BCBattleLeaderBoardView : MonoBehaviour
    {
        public void HideLeaderBoard()
        {
            // TODO: battle
        }
    }
}
