using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Describes the algorithm to generate the focus of a scoreboard.  The launches
    /// the Google Play Games leaderboard based views with the an algorythm described
    /// by the value that is passed in
    /// </summary>

    public enum LeaderboardStart
    {
        /// <summary>
        /// Specifies that the score boards begin at the highest score, descending down.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Specifies that the score boards begin focusing around the signed in player.
        /// </summary>
        PlayerCentered = 2
    }
}
