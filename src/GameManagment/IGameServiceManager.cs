/*
 * Declares the platform game service for sign-in and achievements. Its calls return nothing, so
 * their results come through the three events, with achievements arriving as a list.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IGameServiceManager
    {
        void Initialize();
        void Authenticate();
        void GetAchievementsAsync();
        void ReportAchievement(string achievementId);

        void IncrementAchievement(string achievementId, float progress);

        SocialProvider SocialProvider { get; }
        bool IsAuthenticated { get; }
        bool AutoAuthenticateEnabled { get; }
        string UserId { get; }
        string UserName { get; }

        /// <summary>
        /// The access token is passed to a callback instead of being returned.
        /// </summary>
        void GetAccessToken(Action<string> onAccessToken);
        void ShowAchievementsUI();
        event EventHandler<EventArgs> OnInitialized;
        event EventHandler<EventArgs<bool>> OnAuthenticated;
        event EventHandler<EventArgs<List<Achievement>>> OnGetAchievement;
    }
}
