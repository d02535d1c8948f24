using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tournament popup.
/// </summary>
public class BCTournamentViewController : MonoBehaviour
{
    public Button JoinButton;

    /// <summary>
    /// While shown, the tournament controller reaches this popup.
    /// </summary>
    private void OnEnable()
    {
        BCTournamentController.Api.TournamentViewController = this;
    }

    private void OnDisable()
    {
        if (BCTournamentController.Api.TournamentViewController == this)
        {
            BCTournamentController.Api.TournamentViewController = null;
        }
    }

    /// <summary>
    /// Joined: the join button is spent.
    /// </summary>
    public void ChangeJoinButtonState(EnumTournamentJoinType state)
    {
        JoinButton.interactable = state != EnumTournamentJoinType.Joined;
    }
}
