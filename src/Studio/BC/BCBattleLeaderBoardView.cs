using UnityEngine;

namespace Studio.BC
{
    /// <summary>
    /// The room leaderboard on the right side of the battle screen.
    /// </summary>
    public class BCBattleLeaderBoardView : MonoBehaviour
    {
        /// <summary>
        /// The board's panel; a shot folds it away.
        /// </summary>
        public GameObject Panel;

        public void HideLeaderBoard()
        {
            Panel.SetActive(false);
        }
    }
}
