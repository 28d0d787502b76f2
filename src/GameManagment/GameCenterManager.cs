/*
 * Wraps Unity's Social API as the Game Center game-service provider. Initialize only raises
 * OnInitialized, while Authenticate starts the platform login and raises OnAuthenticated with its
 * result. Achievement reports go to the platform only when the local user is authenticated. Full
 * completions are also recorded in storage, so GetAchievementsAsync can mark them completed even
 * when the platform entry is not. Events are raised through the injected event raiser.
 */
namespace Passage.Assets.Scripts.GameManagment
{
	using System;
	using System.Collections.Generic;

	using Passage.Assets.Scripts.GameManagment.Enums;
	using Passage.Assets.Scripts.GameManagment.Model;
	using Passage.Assets.Scripts.Logging;

	using UnityEngine.SocialPlatforms;

	using Social = UnityEngine.Social;

	public class GameCenterManager : IGameServiceManager
	{
		private readonly IOptionsManager _optionsManager;
		private readonly IStorageManager _storageManager;
		private readonly IEventRaiser _eventRaiser;

		/// <summary>
		/// Holds the result of the latest Authenticate callback; the IsAuthenticated property reads
		/// Social.localUser rather than this field.
		/// </summary>
		private bool _isAuthenticated;

		public GameCenterManager(IOptionsManager optionsManager, IStorageManager storageManager, IEventRaiser eventRaiser)
		{
			this._optionsManager = optionsManager;
			this._storageManager = storageManager;
			this._eventRaiser = eventRaiser;
		}

		public event EventHandler<EventArgs> OnInitialized;

		public event EventHandler<EventArgs<bool>> OnAuthenticated;

		public event EventHandler<EventArgs<List<Achievement>>> OnGetAchievement;

		public SocialProvider SocialProvider
		{
			get { return SocialProvider.GameCenter; }
		}

		public bool IsAuthenticated
		{
			get
			{
				// Checks localUser for null before reading authenticated, so this is false when
				// the platform has no local user.
				return Social.localUser != null && Social.localUser.authenticated;
			}
		}

		public bool AutoAuthenticateEnabled
		{
			get
			{
				return this._optionsManager.IsConnectedWithGameService;
			}
		}

		public string UserId
		{
			get
			{
				return Social.localUser.id;
			}
		}

		public string UserName
		{
			get
			{
				return Social.localUser.userName;
			}
		}

		public void Initialize()
		{

			PreloadingTraceLogger.Log("GameCenterManager.Initialize : calling event OnInitialized");
			// No platform work happens here; listeners are notified immediately.
			this._eventRaiser.RaiseEvent(this.OnInitialized, () => new EventArgs());
		}

		public void Authenticate()
		{
			PreloadingTraceLogger.Log("GameCenterManager.Authenticate : START");
			// OnAuthenticated is raised with the result the callback receives.
			Social.localUser.Authenticate(o =>
				                               {
					                               PreloadingTraceLogger.Log("GameCenterManager.Authenticate : Social.localUser.Authenticate callback called with value " + o);
					                               this._isAuthenticated = o;
						                            this._eventRaiser.RaiseEvent(this.OnAuthenticated, () => new EventArgs<bool>(o));
				                               });
		}

		public void GetAchievementsAsync()
		{
			if (this.IsAuthenticated && Social.localUser.authenticated)
			{
				UnityEngine.Social.LoadAchievements(this.RaiseGetAchevementEvent);
			}
		}

		public void ReportAchievement(string achievementId)
	    {
	        if (this.IsAuthenticated)
	        {
	            // A progress of 100 marks the achievement fully complete; no completion callback
	            // is passed.
	            UnityEngine.Social.ReportProgress(achievementId, 100, null);
	        }

	        // Recorded locally whether or not the platform call ran, so GetAchievements can later
	        // count it as completed.
	        this.ReportLocalAchievement(achievementId);
	    }

	    public void IncrementAchievement(string achievementId, float progress)
	    {
	        if (this.IsAuthenticated)
	        {
	            // Partial progress is only sent to the platform and is never stored locally.
	            UnityEngine.Social.ReportProgress(achievementId, progress, null);
	        }
	    }

	    public void GetAccessToken(Action<string> onAccessToken)
	    {
	    }

	    public void ShowAchievementsUI()
	    {
	        if (this.IsAuthenticated)
	        {
	            UnityEngine.Social.ShowAchievementsUI();
	        }
	    }

		private void RaiseGetAchevementEvent(IAchievement[] achievements)
		{
			// A null result from LoadAchievements raises no event, so listeners get nothing rather
			// than an empty list.
			if (achievements == null)
			{
				return;
			}
			this._eventRaiser.RaiseEvent(this.OnGetAchievement, () => new EventArgs<List<Achievement>>(this.GetAchievements(achievements)));
		}

		private void ReportLocalAchievement(string achievementName)
		{
			var achievementKey = this.GetReportLocalAchievementKey(achievementName);
			this._storageManager.SetStorageValue(achievementKey, true);
		}

		private bool GetLocalAchievement(string achievementName)
		{
			var achievementKey = this.GetReportLocalAchievementKey(achievementName);
			// Passes false as the default for achievements never reported locally.
			return this._storageManager.GetBooleanOrSetDefault(achievementKey, false);
		}

		private string GetReportLocalAchievementKey(string achievementName)
		{
			// Achievement id abc, for example, is stored under GameCenter_Achievement_abc.
			return string.Format("GameCenter_Achievement_{0}", achievementName);
		}

		private List<Achievement> GetAchievements(IAchievement[] achievements)
		{
			var collection = new List<Achievement>();
			if (achievements == null)
			{
				return collection;
			}
			try
			{
				foreach (var achievement in achievements)
				{
					var isReported = this.GetLocalAchievement(achievement.id);
					// An achievement counts as completed if the platform says so or if
					// ReportAchievement stored it locally.
					var isCompleted = achievement.completed || isReported;
					collection.Add(new Achievement(achievement.id, isCompleted));
				}
			}
			catch (Exception)
			{
				// Any exception while building the list discards the entries already added and
				// yields an empty list.
				collection = new List<Achievement>();
			}
			return collection;
		}

	}
}
