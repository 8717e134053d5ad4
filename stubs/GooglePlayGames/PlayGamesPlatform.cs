// Stand-in for the Google Play Games sign-in and games service: signing in succeeds, scores and
// achievements are kept in memory, and the service's screens print what they would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly HashSet<string> achievements = new HashSet<string>();

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        // A new session of the service, signed out, as at the app's start.
        public static void Activate() { Social.Active = instance = new PlayGamesPlatform(); }

        public ILocalUser localUser { get { return this; } }

        public bool authenticated { get; private set; }

        /// <summary>
        /// Sign-in always succeeds here and the callback runs before this method returns, whereas
        /// the real service can fail and answers later.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("[play games] signed in");
            callback(true);
        }

        public void SignOut()
        {
            authenticated = false;
            Console.WriteLine("[play games] signed out");
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated && progress >= 100 && achievements.Add(achievementID)) Console.WriteLine("[play games] achievement unlocked: " + achievementID);
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && (!scores.TryGetValue(board, out long best) || score > best)) scores[board] = score;
            callback(authenticated);
        }

        /// <summary>
        /// Nothing is drawn here; the board's best score is printed, or 0 when none was reported.
        /// </summary>
        public void ShowLeaderboardUI(string board)
        {
            Console.WriteLine("[play games] leaderboard " + board + ": your best score " + (scores.TryGetValue(board, out long best) ? best : 0));
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[play games] achievements unlocked: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.OrderBy(a => a))));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { Success }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }

    public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails { }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameMetadata { }
}
