namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Return value of BasicQuests.ClaimMilestone().
    /// </summary>
    public enum QuestClaimMilestoneStatus
    {
        /// <summary>
        /// Claimed the milestone successfully.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Number of paramters was incorrect or BasicQuest reference has stale data.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// Internal error due to service connection failure.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// Player is not authorized to claim this milestone.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// Claiming a milestone for the quest timed out.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The milestone had already been claimed prior to this call.
        /// </summary>
        MilestoneAlreadyClaimed = 5,

        /// <summary>
        /// An unknown error occurred.
        /// </summary>
        MilestoneClaimFailed = 6
    }
}
