using System;
using UnityEngine;

/// <summary>
/// Popup ("EndChallengeView") with the result of a challenge battle; onClose runs when it closes.
/// </summary>
public class EndChallengeView : MonoBehaviour
{
    public void InitEndChallengeView(long battlePoint, int rank, Action onClose)
    {
        // TODO: challenge
    }
}
