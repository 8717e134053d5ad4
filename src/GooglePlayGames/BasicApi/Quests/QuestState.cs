namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// This is the state of a quest.
    /// </summary>
    public enum QuestState
    {
        /// <summary>
        /// Quest is upcoming.
        /// </summary>
        Upcoming = 1,

        /// <summary>
        /// Quest is open.
        /// </summary>
        Open = 2,

        /// <summary>
        /// Quest has been accepted.
        /// </summary>
        Accepted = 3,

        /// <summary>
        /// Quest has been completed.
        /// </summary>
        Completed = 4,

        /// <summary>
        /// Quest has expired.
        /// </summary>
        Expired = 5,

        /// <summary>
        /// Milestone period has ended without completing the milestone.
        /// </summary>
        Failed = 6
    }
}
