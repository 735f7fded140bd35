// Stand-in for the game service (Ultimate Mobile's UM_GameServiceManager): no leaderboard is linked;
// it is disconnected unless a test sets it, and keeps the scores it is given.
using System.Collections.Generic;

public enum UM_ConnectionState { CONNECTED, DISCONNECTED }

public class UM_GameServiceManager
{
    public static readonly UM_GameServiceManager instance = new UM_GameServiceManager();
    public UM_ConnectionState ConnectionSate = UM_ConnectionState.DISCONNECTED;
    public readonly Dictionary<string, long> submittedScores = new Dictionary<string, long>();

    public void SubmitScore(string leaderboardId, long score) { submittedScores[leaderboardId] = score; }
}
