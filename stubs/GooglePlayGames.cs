// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and the Play Games plugin (GooglePlayGames.PlayGamesPlatform): results are printed, nothing is sent.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        // Before PlayGamesPlatform.Activate: a local platform whose user never signs in.
        class LocalPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
            public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        }

        public static ISocialPlatform Active = new LocalPlatform();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class User : ILocalUser
        {
            public bool authenticated { get; private set; }
            /// <summary>
            /// Always succeeds at once here; the plugin's sign-in can fail and answers later.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("[play games] signed in");
                callback?.Invoke(true);
            }
        }

        readonly User user = new User();
        readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();

        public ILocalUser localUser => user;

        /// <summary>
        /// Every call makes a new platform with a signed-out user and no step counts; the plugin's
        /// Activate returns its one shared instance.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            PlayGamesPlatform platform = new PlayGamesPlatform();
            UnityEngine.Social.Active = platform;
            return platform;
        }

        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            achievementSteps.TryGetValue(id, out int count);
            achievementSteps[id] = count += steps;
            Console.WriteLine("[achievement] " + id + " " + count);
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[leaderboard] " + board + " " + score);
            callback?.Invoke(true);
        }
    }
}
