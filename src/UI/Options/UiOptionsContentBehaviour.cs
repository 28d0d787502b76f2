/*
 * Backs the options screen, with toggles for music, sound, game service and Facebook, language
 * cycling and switching between the options and about panels. Each toggle setter ignores unchanged
 * values, then notifies bound views, stores the value in Game.Options and reports it to analytics.
 * Turning a service on subscribes a one-shot result handler and starts authentication or login. On
 * success that handler attaches the account on the server through a paired success/failure
 * subscription that both handlers remove, and a failure shows a cannot-attach dialog.
 */
namespace Passage.Assets.Scripts.UI.Options
{
	using System;
	using Foundation;
	using GameManagment;
	using GameManagment.Enums;
	using GameManagment.Server;
	using Localization;
	using UnityEngine;
	using UnityEngine.UI;

	public class UiOptionsContentBehaviour : UiContentBehavior
	{
		public override string Name
		{
			get { return "Options"; }
		}

		public GameObject facebookSwitch;

		public GameObject gameServiceSwitch;
		public Text gameServiceLabel;
		public GameObject optionsPanel;
		public GameObject aboutPanel;
		public Text languageText;
		public RectTransform aboutContent;

		/// <summary>
		/// OnEnable overwrites these backing fields from Game.Options each time the object is
		/// enabled, so serialized values matter only before that.
		/// </summary>
		[SerializeField]
		private bool _isConnectedWithGameService;
		[SerializeField]
		private bool _isConnectedWithFacebook;
		[SerializeField]
		private bool _isMusic = true;
		[SerializeField]
		private bool _isSound = true;

		public bool IsMusic
		{
			get { return _isMusic; }
			set
			{
				// The early return keeps persistence, analytics and any login side effects from
				// firing when a binding writes back the same value.
				if (_isMusic == value) return;

				_isMusic = value;
				NotifyProperty("IsMusic", value);

				Game.Options.IsMusic = value;
				Game.Analytics.OptionsMusicChangedEvent(value);
			}

		}

		public bool IsSound
		{
			get { return _isSound; }
			set
			{
				if (_isSound == value) return;

				_isSound = value;
				NotifyProperty("IsSound", value);

				Game.Options.IsSound = value;
				Game.Analytics.OptionsSoundChangedEvent(value);
			}
		}

		public bool IsConnectedWithGameService
		{
			get { return _isConnectedWithGameService; }
			set
			{
				if (_isConnectedWithGameService == value) return;

				_isConnectedWithGameService = value;
				NotifyProperty("IsConnectedWithGameService", value);

				Game.Options.IsConnectedWithGameService = value;
				Game.Analytics.OptionsGameServiceChangedEvent(value);

				// Only switching on does more work; switching off just stores and reports the
				// flag.
				if (value)
				{
					// If the provider is neither Google nor GameCenter, Authenticate still runs
					// but no result handler is subscribed.
					if (Game.GameService.SocialProvider == SocialProvider.Google)
					{
						Game.GameService.OnAuthenticated += GooglePlayManager_OnAuthenticate;
					}
					else if (Game.GameService.SocialProvider == SocialProvider.GameCenter)
					{
						Game.GameService.OnAuthenticated += GameCenterManager_OnAuthenticate;
					}

					Game.GameService.Authenticate();
				}
			}
		}

		public bool IsConnectedWithFacebook
		{
			get { return _isConnectedWithFacebook; }
			set
			{
				if (_isConnectedWithFacebook == value) return;

				_isConnectedWithFacebook = value;
				NotifyProperty("IsConnectedWithFacebook", value);

				Game.Options.IsConnectedWithFacebook = value;
				Game.Analytics.OptionsFacebookChangedEvent(value);

				if (value)
				{
					Game.Fb.OnLoggedIn += FacebookManager_OnLoggedIn;
					Game.Fb.Login();
				}
				else
				{
					Game.Fb.Logout();
				}
			}
		}

		/// <summary>
		/// Each show starts on the options panel with the about content scrolled back to the top.
		/// </summary>
		public override void OnShow()
		{
			base.OnShow();

			ShowOptions();
			ResetAboutPosition();
		}

		public override void OnHide()
		{
			base.OnHide();
			Game.Advertisement.ShowInterstitial();
		}

		/// <summary>
		/// Writes the backing fields directly rather than through the setters, so enabling triggers
		/// no notification, analytics or login.
		/// </summary>
		public void OnEnable()
		{
			_isMusic = Game.Options.IsMusic;
			_isSound = Game.Options.IsSound;
			_isConnectedWithGameService = Game.Options.IsConnectedWithGameService;
			_isConnectedWithFacebook = Game.Options.IsConnectedWithFacebook;
            facebookSwitch.SetActive(!Game.Version.PremiumMode);
            gameServiceSwitch.SetActive(!Game.Version.PremiumMode);
            // Subscribed here and removed in OnDisable, so the language label only follows changes
            // while the screen is enabled.
            LocalizationService.OnLanguageChanged += LocalizationService_OnLanguageChanged;
			languageText.text = Texts.UI_LanguageName;
            // The label is fixed text whatever the social provider is.
            gameServiceLabel.text = "Google Play";
		}

		public void OnDisable()
		{
			LocalizationService.OnLanguageChanged -= LocalizationService_OnLanguageChanged;
		}

		public void ShowOptions()
		{
			Game.Analytics.OptionsOpenedEvent();
			optionsPanel.SetActive(true);
			aboutPanel.SetActive(false);
		}

		private void LocalizationService_OnLanguageChanged(LocalizationService obj)
		{
			languageText.text = Texts.UI_LanguageName;
		}

		public void ShowAbout()
		{
			Game.Analytics.OptionsAboutOpenedEvent();
			optionsPanel.SetActive(false);
			aboutPanel.SetActive(true);
		}

		public void NextLanguage()
		{
			ChangeLanguage(1);
		}

		public void PreviousLanguage()
		{
            ChangeLanguage(-1);
        }

        private void ResetAboutPosition()
        {
            aboutContent.anchoredPosition = new Vector2(aboutContent.anchoredPosition.x, 0);
        }

		/// <summary>
		/// Finds the current language's index (0 if it is not in the list), moves by change and
		/// wraps around. With 3 languages, +1 from index 2 gives 0 and -1 from index 0 gives 2. It
		/// then stores the new language's abbreviation in Game.Options.
		/// </summary>
		private void ChangeLanguage(int change)
		{
			var currentLanguageIndex = 0;

			for (var i = 0; i < LocalizationService.Instance.Languages.Length; i++)
			{
				if (LocalizationService.Instance.Language.Equals(LocalizationService.Instance.Languages[i]))
				{
					currentLanguageIndex = i;
					break;
				}
			}

			currentLanguageIndex += change;
			if (currentLanguageIndex > LocalizationService.Instance.Languages.Length - 1)
			{
				currentLanguageIndex = 0;
			}
			else if (currentLanguageIndex < 0)
			{
				currentLanguageIndex = LocalizationService.Instance.Languages.Length - 1;
			}

			LocalizationService.Instance.Language = LocalizationService.Instance.Languages[currentLanguageIndex];
			Game.Options.Language = LocalizationService.Instance.Language.Abbreviation;
		}

		/// <summary>
		/// Removes itself first so it runs once per Authenticate call. It writes the backing field
		/// rather than the property so the setter does not start another authentication, and a
		/// failed sign-in turns the toggle back off.
		/// </summary>
		private void GooglePlayManager_OnAuthenticate(System.Object sender, EventArgs<bool> e)
		{
			Game.GameService.OnAuthenticated -= GooglePlayManager_OnAuthenticate;
			_isConnectedWithGameService = e.Data;
			NotifyProperty("IsConnectedWithGameService", e.Data);

			if (e.Data)
			{
				// The Google attach needs an access token fetched asynchronously, so the server
				// handlers are only subscribed once the token arrives.
				Game.GameService.GetAccessToken((o) =>
				{
					Game.Server.OnAttachedGoogleSuccess += Server_OnAttachedGoogleSuccess;
					Game.Server.OnAttachedGoogleFailed += Server_OnAttachedGoogleFailed;
					Game.Server.AttachGoogle(Game.GameService.UserId, o);
				});
			}
		}

		/// <summary>
		/// Success and failure each remove both handlers, so the pair is detached whichever one
		/// fires.
		/// </summary>
		void Server_OnAttachedGoogleSuccess(object sender, EventArgs e)
		{
			Game.Server.OnAttachedGoogleSuccess -= Server_OnAttachedGoogleSuccess;
			Game.Server.OnAttachedGoogleFailed -= Server_OnAttachedGoogleFailed;
		}

		void Server_OnAttachedGoogleFailed(object sender, EventArgs e)
		{
			Game.Server.OnAttachedGoogleSuccess -= Server_OnAttachedGoogleSuccess;
			Game.Server.OnAttachedGoogleFailed -= Server_OnAttachedGoogleFailed;

			Ui.ShowCannotAttachGameService(this);
		}

		private void GameCenterManager_OnAuthenticate(System.Object sender, EventArgs<bool> e)
		{
			Game.GameService.OnAuthenticated -= GameCenterManager_OnAuthenticate;
			_isConnectedWithGameService = e.Data;
			NotifyProperty("IsConnectedWithGameService", e.Data);

			if (e.Data)
			{
				Game.Server.OnAttachedGameCenterSuccess += Server_OnAttachedGameCenterSuccess;
				Game.Server.OnAttachedGameCenterFailed += Server_OnAttachedGameCenterFailed;
				Game.Server.AttachGameCenter(Game.GameService.UserId);
			}
		}

		void Server_OnAttachedGameCenterSuccess(object sender, EventArgs e)
		{
			Game.Server.OnAttachedGameCenterSuccess -= Server_OnAttachedGameCenterSuccess;
			Game.Server.OnAttachedGameCenterFailed -= Server_OnAttachedGameCenterFailed;
		}

		void Server_OnAttachedGameCenterFailed(object sender, EventArgs e)
		{
			Game.Server.OnAttachedGameCenterSuccess -= Server_OnAttachedGameCenterSuccess;
			Game.Server.OnAttachedGameCenterFailed -= Server_OnAttachedGameCenterFailed;

			Ui.ShowCannotAttachGameService(this);
		}

		/// <summary>
		/// Unlike the game-service handlers, this also writes the login outcome into Game.Options,
		/// so a failed login is stored as disconnected.
		/// </summary>
		private void FacebookManager_OnLoggedIn(object sender, EventArgs<bool> e)
		{
			Game.Fb.OnLoggedIn -= FacebookManager_OnLoggedIn;
			_isConnectedWithFacebook = e.Data;
			Game.Options.IsConnectedWithFacebook = e.Data;
			NotifyProperty("IsConnectedWithFacebook", e.Data);

			if (e.Data)
			{
				Game.Server.OnAttachedFacebookSuccess += Server_OnAttachedFacebookSuccess;
				Game.Server.OnAttachedFacebookFailed += Server_OnAttachedFacebookFailed;
				Game.Server.AttachFacebook(new AttachFacebookRequest(Game.Fb.UserId, Game.Fb.AccessToken, Game.Fb.UserName, Game.Fb.AvatarLink, Game.Fb.Email, null));
			}
		}

		void Server_OnAttachedFacebookSuccess(object sender, ServerResponse<AttachFacebookResponse> e)
		{
			Game.Server.OnAttachedFacebookSuccess -= Server_OnAttachedFacebookSuccess;
			Game.Server.OnAttachedFacebookFailed -= Server_OnAttachedFacebookFailed;
		}

		void Server_OnAttachedFacebookFailed(object sender, EventArgs e)
		{
			Game.Server.OnAttachedFacebookSuccess -= Server_OnAttachedFacebookSuccess;
			Game.Server.OnAttachedFacebookFailed -= Server_OnAttachedFacebookFailed;

			Ui.ShowCannotAttachGameService(this);
		}
	}
}
