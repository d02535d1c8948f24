using System.Collections.Generic;

/// <summary>
/// The reply to GET_LIST_CHALLENGE that the challenge popup shows.
/// </summary>
public class ChallengeActiveData
{
    public ChallengeActiveData(Dictionary<string, object> data)
    {
        // TODO: challenge
    }
}
