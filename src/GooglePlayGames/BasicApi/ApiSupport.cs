namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Describes the player data source.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from the cache if the data is available and not stale,
        /// otherwise read from the network.  Callback is called once.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Read exclusively from the network.  Callback is called once.
        /// </summary>
        ReadNetworkOnly
    }

    /// <summary>
    /// Leaderboard collection.   Specifies the physical scoreboard in Google Play Games
    /// to show.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Specifies that the score boards will include the public scores.
        /// </summary>
        Public = 1,

        /// <summary>
        /// Specifies that the score boards will only include scores for the player and
        /// their friends.
        /// </summary>
        Social = 2
    }
}
