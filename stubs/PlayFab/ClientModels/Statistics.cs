// Stand-in for the PlayFab SDK's client models of player statistics and leaderboards.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class GetPlayerStatisticsRequest
    {
    }

    public class GetPlayerStatisticsResult
    {
        public List<StatisticValue> Statistics;
    }

    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    /// <summary>
    /// Has no StartPosition field, which the SDK's leaderboard request requires.
    /// </summary>
    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public int StatValue;
    }
}
