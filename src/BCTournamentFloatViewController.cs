using UnityEngine;

/// <summary>
/// The floating tournament panel shown in battle.
/// </summary>
public class BCTournamentFloatViewController : MonoBehaviour
{
}
