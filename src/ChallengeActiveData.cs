using System.Collections.Generic;
using Studio;
using Studio.BC;

/// <summary>
/// The reply to GET_LIST_CHALLENGE that the challenge popup shows: the open challenges ("items",
/// each an "id" of the data config's challenges and whether the player "is_register"-ed).
/// </summary>
public class ChallengeActiveData
{
    public List<ChallengeData> Challenges = new List<ChallengeData>();
    private readonly HashSet<int> _registered = new HashSet<int>();

    public ChallengeActiveData(Dictionary<string, object> data)
    {
        var list = Utils.Get<List<object>>(data, "items");
        if (list == null) return;
        foreach (Dictionary<string, object> item in list)
        {
            // An id the data config does not know has nothing to show and is left out.
            var challenge = BCCache.Api.DataConfig.Challenges.Find(x => x.Id == Utils.Get<int>(item, "id"));
            if (challenge == null) continue;
            Challenges.Add(challenge);
            if (Utils.ToBool(Utils.Get<int>(item, "is_register"))) _registered.Add(challenge.Id);
        }
    }

    /// <summary>
    /// A registered challenge is entered; any other is registered for first.
    /// </summary>
    public bool IsRegistered(ChallengeData challenge)
    {
        return _registered.Contains(challenge.Id);
    }
}
