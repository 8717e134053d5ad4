namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Strategy used to settle a conflict between two versions of a saved game.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Keep the version with the longest playtime.
        /// </summary>
        UseLongestPlaytime = 0,

        /// <summary>
        /// Keep the original version.
        /// </summary>
        UseOriginal = 1,

        /// <summary>
        /// Keep the unmerged version.
        /// </summary>
        UseUnmerged = 2
    }
}
