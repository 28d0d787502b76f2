// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): no game
// service is reached. The local user is not authenticated (Authenticate answers false), no
// achievements load (LoadAchievements answers an empty list), and progress reports answer false.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }

        bool completed { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }

        string id { get; }

        string userName { get; }

        void Authenticate(Action<bool> callback);
    }

    internal class StandInLocalUser : ILocalUser
    {
        public bool authenticated
        {
            get { return false; }
        }

        public string id
        {
            get { return string.Empty; }
        }

        public string userName
        {
            get { return string.Empty; }
        }

        public void Authenticate(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        private static readonly ILocalUser LocalUser = new StandInLocalUser();

        public static ILocalUser localUser
        {
            get { return LocalUser; }
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback != null)
            {
                callback(new IAchievement[0]);
            }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public static void ShowAchievementsUI()
        {
        }
    }
}
