using UnityEngine;

/// <summary>
/// The tournament popup.
/// </summary>
public class BCTournamentViewController : MonoBehaviour
{
    public void ChangeJoinButtonState(EnumTournamentJoinType state)
    {
        // TODO: tournament
    }
}
