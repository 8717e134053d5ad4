namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// This is the state of a Milestone.
    /// </summary>
    public enum MilestoneState
    {
        /// <summary>
        /// The Milestone has not yet been started for this Quest (could be that the Quest has that has not
        /// been accepted by the player or the Milestone has not yet had progress on it in this Quest).
        /// </summary>
        NotStarted = 1,

        /// <summary>
        /// The Milestone has been started but not completed for this Quest.
        /// </summary>
        NotCompleted = 2,

        /// <summary>
        /// The Milestone has been completed for this Quest, but not yet claimed by the player.
        /// </summary>
        CompletedNotClaimed = 3,

        /// <summary>
        /// The Milestone has been completed and claimed by the player for this Quest.
        /// </summary>
        Claimed = 4
    }
}
