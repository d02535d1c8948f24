using System;

public class BCTournamentController
{
    private static BCTournamentController _api;
    public static BCTournamentController Api
    {
        get
        {
            if (_api == null)
            {
                _api = new BCTournamentController();
            }
            return _api;
        }
    }

    public BCTournamentViewController TournamentViewController;
    public BCTournamentFloatViewController TournamentFloatViewController;

    public bool IsInit()
    {
        // TODO: tournament
        return false;
    }

    public int GetTournamentType()
    {
        // TODO: tournament
        return 0;
    }

    public void SetJoinTournament(int tournamentId, int tournamentType)
    {
        // TODO: tournament
    }

    public void Enter(Action onComplete)
    {
        // TODO: tournament
    }

    public void CmdEnterTournament(int tournamentId, int tournamentType)
    {
        // TODO: tournament
    }

    public void QuitBattleTournament(Action onComplete)
    {
        // TODO: tournament
    }

    public void Leave()
    {
        // TODO: tournament
    }
}
