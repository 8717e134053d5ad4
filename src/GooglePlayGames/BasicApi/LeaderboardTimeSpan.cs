using GooglePlayGames.BasicApi;
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard time span.   Used with ILeaderboardClient.LoadPlayerCenterScores methods to define
    /// the range of the score boards that are pulled in.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Specifies only to load the scores posted since the most recent 12 AM local time.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Specifies only to load the scores posted since the most recent Monday 12 AM local time.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Specifies to load all of the scores
        /// </summary>
        AllTime = 3
    }
}
