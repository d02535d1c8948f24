using UnityEngine;

/// <summary>
/// The floating tournament panel shown in battle.
/// </summary>
public class BCTournamentFloatViewController : MonoBehaviour
{
    /// <summary>
    /// While shown, the tournament controller reaches this panel: the tournament's battle is
    /// entered only with it up.
    /// </summary>
    private void OnEnable()
    {
        BCTournamentController.Api.TournamentFloatViewController = this;
    }

    private void OnDisable()
    {
        if (BCTournamentController.Api.TournamentFloatViewController == this)
        {
            BCTournamentController.Api.TournamentFloatViewController = null;
        }
    }
}
