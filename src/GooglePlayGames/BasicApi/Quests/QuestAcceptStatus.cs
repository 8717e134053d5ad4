namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Result of an attempt to Accept a Quest.
    /// </summary>
    public enum QuestAcceptStatus
    {
        /// <summary>
        /// Quest accepted successfully.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The given questId is invalid or BasicQuest reference has stale data.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// Internal error due to Google service connection failure.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The user trying to accept the Quest is not the one that the Quest was shown to.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// Accepting the Quest timed out.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The Quest is no longer available for the player to accept.
        /// </summary>
        QuestNoLongerAvailable = 5,

        /// <summary>
        /// The quest has not yet started.
        /// </summary>
        QuestNotStarted = 6
    }
}
