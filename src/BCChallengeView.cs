using UnityEngine;

/// <summary>
/// Popup listing the challenges the player can register for or enter.
/// </summary>
public class BCChallengeView : MonoBehaviour
{
    public void SetData(ChallengeActiveData data)
    {
        // TODO: challenge
    }
}
