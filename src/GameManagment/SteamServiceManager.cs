/*
 * Fills the game-service role for Steam without contacting any service: it reports itself as never
 * authenticated, with no user id or name. Initialize and Authenticate only raise their events, the
 * latter with false, so listeners still get their callbacks. Achievement calls are gated on
 * IsAuthenticated, which is fixed to false, so no achievement is reported and OnGetAchievement is
 * not raised.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    using System;
    using System.Collections.Generic;
    using UnityEngine.SocialPlatforms;

    public class SteamServiceManager : IGameServiceManager
    {
        private readonly IOptionsManager _optionsManager;
        private readonly IEventRaiser _eventRaiser;

        public SteamServiceManager(IOptionsManager optionsManager, IEventRaiser eventRaiser)
        {
            this._optionsManager = optionsManager;
            this._eventRaiser = eventRaiser;
        }

        public event EventHandler<System.EventArgs> OnInitialized;

        public event EventHandler<Passage.Assets.Scripts.EventArgs<bool>> OnAuthenticated;

        public event EventHandler<Passage.Assets.Scripts.EventArgs<List<Passage.Assets.Scripts.GameManagment.Model.Achievement>>> OnGetAchievement;

        public Passage.Assets.Scripts.GameManagment.Enums.SocialProvider SocialProvider => global::Passage.Assets.Scripts.GameManagment.Enums.SocialProvider.Steam;

        public bool IsAuthenticated => false;

        public bool AutoAuthenticateEnabled => false;

        public string UserId => null;

        public string UserName => null;

        public void Initialize()
        {
            this._eventRaiser.RaiseEvent(this.OnInitialized, () => new System.EventArgs());
        }

        public void Authenticate()
        {
            // Always reports failure, in line with IsAuthenticated staying false.
            this._eventRaiser.RaiseEvent(this.OnAuthenticated, () => new Passage.Assets.Scripts.EventArgs<bool>(false));
        }

        public void GetAchievementsAsync()
        {
            if (this.IsAuthenticated) this.RaiseGetAchevementEvent(null);
        }

        public void ReportAchievement(string achievementId)
        {
            // The body does nothing in either branch.
            if (this.IsAuthenticated) return;
        }

        public void IncrementAchievement(string achievementId, float progress)
        {
            if (this.IsAuthenticated) return;
        }

        /// <summary>
        /// The callback is never invoked.
        /// </summary>
        public void GetAccessToken(Action<string> onAccessToken)
        {
        }

        public void ShowAchievementsUI()
        {
        }

        private void RaiseGetAchevementEvent(IAchievement[] achievements)
        {
            // The list is built inside the factory handed to RaiseEvent, not before the call.
            this._eventRaiser.RaiseEvent(this.OnGetAchievement, () => new Passage.Assets.Scripts.EventArgs<List<Passage.Assets.Scripts.GameManagment.Model.Achievement>>(this.GetAchievements(achievements)));
        }

        private List<Passage.Assets.Scripts.GameManagment.Model.Achievement> GetAchievements(IAchievement[] achievements)
        {
            List<Passage.Assets.Scripts.GameManagment.Model.Achievement> result = new List<Passage.Assets.Scripts.GameManagment.Model.Achievement>();

            // A null array gives an empty list rather than null, so handlers can iterate the
            // result without a null check.
            if (achievements == null) return result;

            foreach (var achivement in achievements)
            {
                // Only the id and the completed flag of each platform achievement are copied.
                result.Add(new Passage.Assets.Scripts.GameManagment.Model.Achievement(achivement.id, achivement.completed));
            }

            return result;
        }
    }
}
