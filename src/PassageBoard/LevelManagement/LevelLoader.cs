/*
 * Decides which kind of level the player enters, builds the level data for it, and then raises
 * LevelLoaded or LevelLoadingFailed. PlayLevel and its three public wrappers check lives, pick the
 * final LevelType and level id, store them, and ask navigation to load the executor. LoadLevel
 * later reads the stored LevelType and sends it to an offline, replay, ghost, fake-online or
 * server-backed loader. Server-backed loads attach a handler just before sending the request, and
 * the handler detaches itself when the response arrives. When no saved offline level exists, a
 * generated 3×3 starter level takes its place, and the editing methods use the same fallback.
 */
using System;
using Passage.Assets.Scripts.Common;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V1;
using Passage.Assets.Scripts.Ftux.MainStory.Data.V3;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Passage.Assets.Scripts.PlayerCustomization;
using Passage.Assets.Scripts.UI.Base;
using Foundation;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement
{
	public class LevelLoader
	{
		/// <summary>
		/// Bounds of the generated starter board, inclusive at both ends: x and y each run -1, 0,
		/// 1, which gives 3 × 3 = 9 fields, the figure held in EmptyLevelFieldCount.
		/// </summary>
		public const int EmptyLevelX0 = -1;
		public const int EmptyLevelY0 = -1;
		public const int EmptyLevelX1 = 1;
		public const int EmptyLevelY1 = 1;
		public const int EmptyLevelFieldCount = 9;

		/// <summary>
		/// Shared instance, bound to GameManager.Instance when the type is initialised; other
		/// instances can be built with their own GameManager.
		/// </summary>
		public static readonly LevelLoader Instance = new LevelLoader(GameManager.Instance);

		private readonly GameManager _gameManager;

		public LevelLoader(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		/// <summary>
		/// Raised with the finished level info by each successful loader path.
		/// </summary>
		public event EventHandler<LevelLoadedEventArgs> LevelLoaded;

		/// <summary>
		/// Raised only through the callback handed to the play-online-failed popup, after a server
		/// load or its coin charge does not succeed.
		/// </summary>
		public event EventHandler<EventArgs> LevelLoadingFailed;

		/// <summary>
		/// Set by PlayLevel and by the ghost fallback, and read by LoadLevel, so it must hold the
		/// wanted mode before LoadLevel runs.
		/// </summary>
		public LevelType LevelType { get; set; }

		private UiManager Ui
		{
			get { return UiManager.Instance; }
		}

		public BaseLevelInfo CurrentLevelInfo { get; set; }

		/// <summary>
		/// Builds the starter level: yellow fields over the whole -1..1 square, the player at the
		/// centre (0,0) facing down, and one exit in the corner (1,1). It is virtual, so a subclass
		/// can supply a different default.
		/// </summary>
		protected
		virtual LevelDefinitionV1 LoadEmptyLevelDefinition()
		{
			LevelDefinitionV1 levelDefinition = new LevelDefinitionV1();

			var fieldLevelObjects = new global::System.Collections.Generic.List<FieldLevelObject>();
			for (int x = EmptyLevelX0; x <= EmptyLevelX1; ++x)
			{
				for (int y = EmptyLevelY0; y <= EmptyLevelY1; ++y)
				{
					var fieldLevelObject = new
						FieldLevelObject
					{
						Position = new Int32Vector2(x, y),
						FacingDirection = Int32Vector2.Zero,
						FieldSurfaceType = FieldBoardObjectSurfaceType.StandardYellow
					};
					fieldLevelObjects.Add(fieldLevelObject);
				}
			}
			levelDefinition.FieldLevelObjects = fieldLevelObjects.ToArray();

			levelDefinition.PlayerLevelObject =
				new PlayerLevelObject
				{
					Position = new Int32Vector2(0, 0),
					FacingDirection = Int32Vector2.Down
				};

			levelDefinition.ExitLevelObjects =
				new[]
				{
					new ExitLevelObject
					{
						Position = new Int32Vector2(1, 1),
						FacingDirection = Int32Vector2.Zero
					}
				};

			return levelDefinition;
		}

		/// <summary>
		/// Wraps a definition in a LevelInfo and tags it with the version reported by
		/// LoadLevelDefinitionClass; the assertion rejects a null definition.
		/// </summary>
		protected
		virtual LevelInfo CreateLevel(LevelDefinitionV1 levelDefinition)
		{
			Assert.ArgumentIsNotNull(levelDefinition, () => levelDefinition);

			LevelInfo levelInfo = new LevelInfo
													{
														LevelDefinitionVersion = LoadLevelDefinitionClass(levelDefinition),
														LevelDefinition = levelDefinition
													};

			return levelInfo;
		}

		protected
		virtual LevelDefinitionVersion LoadLevelDefinitionClass(object levelDefinition)
		{
			return LoadLevelDefinitionClass(levelDefinition.GetType());
		}

		/// <summary>
		/// Here every type maps to V1; the object overload forwards its runtime type to this one,
		/// so overriding this overload changes both.
		/// </summary>
		protected
		virtual LevelDefinitionVersion LoadLevelDefinitionClass(Type levelDefinitionType)
		{
			return LevelDefinitionVersion.V1;
		}

		public void PlayOfflineLevel(UiBehaviour parent, string levelId)
		{
			PlayLevel(parent, levelId, LevelType.Offline);
		}

		/// <summary>
		/// No level id is passed, which later makes LoadOnlineLevel ask the server for an opponent
		/// rather than send a revenge request.
		/// </summary>
		public void PlayOnlineLevel(UiBehaviour parent)
		{
			PlayLevel(parent, null, LevelType.Online);
		}

		/// <summary>
		/// The profile id travels in the level-id slot; because it is non-null, LoadOnlineLevel
		/// takes the revenge branch.
		/// </summary>
		public void RevengeOnlineLevel(UiBehaviour parent, string profileId)
		{
			PlayLevel(parent, profileId, LevelType.Revenge);
		}

		/// <summary>
		/// Chooses the final mode and id and hands off to navigation; the actual loading happens
		/// later in LoadLevel.
		/// </summary>
		private
		void PlayLevel(UiBehaviour parent, string levelId, LevelType levelType)
		{
			PersistentDataV3 mainStoryPersistentContext = MainStoryProvider.PersistentContext;
			PersistentOutputDataV3 persistentOutputData = mainStoryPersistentContext.Output;

			// Tutorial flags from the main story: a forced attack tap, or a forced revenge tap
			// that counts only while the fake defense log is being shown.
			bool isForceToTapOnAttackLevel = persistentOutputData.AttackExplanation.ForceToTapOnAttackAndPerformAttack;
			bool isForceToTapOnRevengeLevel = persistentOutputData.DefenseLogExplanation.ForceToShowFakeDefenseLog &&
					persistentOutputData.DefenseLogExplanation.Data.ForceToTapOnRevenge;

			int livesBalance = _gameManager.Store.GetLivesBalance();
			// While either tutorial step is forced, lives are topped up to 3 so the step cannot be
			// blocked. For example, a balance of 1 receives 2 free lives and the local count
			// becomes 3; a balance of 3 or more is left as it is.
			if (isForceToTapOnAttackLevel || isForceToTapOnRevengeLevel)
			{
				if (livesBalance < 3)
				{
					_gameManager.Store.ForceGiveLives(3 - livesBalance, ResourceItemType.Challange, "fake");
					livesBalance = 3;
				}
			}

			// At zero lives or below, nothing is stored and the out-of-life popup is shown
			// instead.
			if (livesBalance > 0)
			{
				// At most one rewrite applies, checked in this order: an offline level with the
				// Ghost booster selected becomes a ghost run; a forced tutorial attack or revenge
				// swaps in a fixed fake level id and fake mode.
				if (levelType == LevelType.Offline && BoardSelectedBoosterManager.Instance.SelectedBoosters.Contains(BoosterTypes.Ghost ) )
				{
					levelType = LevelType.GhostModeOffline;
				}
				else if (levelType == LevelType.Online && isForceToTapOnAttackLevel)
				{
					levelId = "FakeOnline_Level_0";
					levelType = LevelType.FakeOnlineAttack;
				}
				else if (levelType == LevelType.Revenge && isForceToTapOnRevengeLevel)
				{
					levelId = "FakeOnline_Level_1";
					levelType = LevelType.FakeOnlineRevenge;
				}

				// Mode and id are stored before navigation starts, so a later LoadLevel call finds
				// them.
				LevelType = levelType;
				_gameManager.Level.SetCurrentLevelIdToPlay(levelId);
				GameManager.Instance.Navigation.LoadExecutor(parent);
			}
			else
				Ui.ShowOutOfLifePopup(parent);
		}

		/// <summary>
		/// Dispatches on the stored LevelType. Online, Revenge and GhostModeOnline share the server
		/// path, and both fake modes share one loader. Any other value falls to default and raises
		/// no event.
		/// </summary>
		public void LoadLevel()
		{
			switch (LevelType)
			{
				case LevelType.Offline:
					LoadOfflineLevel();
					break;
				case LevelType.Online:
					LoadOnlineLevel();
					break;
				case LevelType.Revenge:
					LoadOnlineLevel();
					break;
				case LevelType.Replay:
					LoadReplayLevel();
					break;
				case LevelType.GhostModeOnline:
					LoadOnlineLevel();
					break;
				case LevelType.GhostModeOffline:
					LoadGhostOfflineLevel();
					break;
				case LevelType.FakeOnlineAttack:
				case LevelType.FakeOnlineRevenge:
					LoadFakeOnlineLevel();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Asks for a replacement opponent. The reply comes through the same handler as a normal
		/// online play, so it is charged and reported the same way.
		/// </summary>
		public void SkipOnlineLevel(string playbackStreamId)
		{
			_gameManager.Server.OnPlayOnlineLevel += Server_OnPlayOnlineLevel;
			var request = new SkipOnlineLevelRequest(playbackStreamId, _gameManager.Player.GetPlayerData());
			_gameManager.Server.SkipOnlineLevel(request);
		}

		/// <summary>
		/// Loads the stored id from local storage. If the entry, its LevelInfo or its definition is
		/// missing, a starter level under the same id is used, so this path raises LevelLoaded even
		/// without saved data.
		/// </summary>
		private
		void LoadOfflineLevel()
		{
			string levelId = _gameManager.Level.GetCurrentLevelIdToPlay();
			ILevel level = _gameManager.Level.GetLevel(levelId);

			LevelComplexInfo levelComplexInfo = _gameManager.Level.GetOfflineLevel(levelId);
			if (levelComplexInfo == null ||
					levelComplexInfo.Level == null ||
					levelComplexInfo.Level.LevelDefinition == null)
				levelComplexInfo = CreateEmptyLevelComplex(levelId);

			_gameManager.EventRaiser.RaiseEvent(
				LevelLoaded,
				() => LevelLoadedEventArgs.From(new OfflineLevelInfo(levelComplexInfo, level)));
		}

		private void LoadOnlineLevel()
		{
			string levelId = _gameManager.Level.GetCurrentLevelIdToPlay();
			// A null id means a plain online match; any other id, such as the profile id from
			// RevengeOnlineLevel, means revenge. Each handler is attached right before its own
			// request is sent.
			if (levelId == null)
			{
				_gameManager.Server.OnPlayOnlineLevel += Server_OnPlayOnlineLevel;
				_gameManager.Server.PlayOnlineLevel(new PlayOnlineLevelRequest(_gameManager.Player.GetPlayerData(), false));
			}
			else
			{
				_gameManager.Server.OnRevengeOnlineLevel += Server_OnRevengeOnlineLevel;
				_gameManager.Server.RevengeOnlineLevel(new RevengeOnlineLevelRequest(levelId));
			}
		}

		/// <summary>
		/// Always loads the player's own level id. Unlike the other offline paths, it has no
		/// starter-level fallback and passes on whatever GetOfflineLevel returns.
		/// </summary>
		private
		void LoadReplayLevel()
		{
			string levelId = CommonConstant.PlayerLevel;
			LevelComplexInfo levelComplexInfo = _gameManager.Level.GetOfflineLevel(levelId);

			_gameManager.EventRaiser.RaiseEvent(
				LevelLoaded,
				() => LevelLoadedEventArgs.From(new ReplayLevelInfo(levelComplexInfo)));
		}

		private
		void LoadGhostOfflineLevel()
		{
			string levelId = _gameManager.Level.GetCurrentLevelIdToPlay();

			LevelComplexInfo levelComplexInfo = _gameManager.Level.GetOfflineLevel(levelId);
			// Without usable saved data the ghost mode is dropped: LevelType is reset to Offline
			// and the plain offline loader runs, which then supplies the starter level.
			if (levelComplexInfo == null ||
					levelComplexInfo.Level == null ||
					levelComplexInfo.Level.LevelDefinition == null)
			{
				LevelType = LevelType.Offline;
				LoadOfflineLevel();
				return;
			}

			_gameManager.EventRaiser.RaiseEvent(
				LevelLoaded,
				() => LevelLoadedEventArgs.From(new GhostOfflineLevelInfo(levelComplexInfo)));
		}

		/// <summary>
		/// Plays a stored offline level dressed as an online match against an invented opponent;
		/// the current LevelType (attack or revenge) is passed along with it.
		/// </summary>
		private
		void LoadFakeOnlineLevel()
		{
			string levelId = _gameManager.Level.GetCurrentLevelIdToPlay();

			LevelComplexInfo levelComplexInfo = _gameManager.Level.GetOfflineLevel(levelId);

			OnlinePlayerData onlinePlayerData = CreateFakeOnlinePlayerData();

			PersistentDataV3 mainStoryPersistentContext = MainStoryProvider.PersistentContext;
			PersistentOutputDataV3 persistentOutputData = mainStoryPersistentContext.Output;
			Ftux.MainStory.Data.V2.DefenseLogExplanationDataV2 fakeDefenseLogExplanationData = persistentOutputData.DefenseLogExplanation;
			// For the forced revenge tutorial, the opponent is rebuilt and given the name, rating
			// and customization from the fake defense log, so the revenge target matches that log.
			if (fakeDefenseLogExplanationData.ForceToShowFakeDefenseLog)
			{
				FakeDefenseLogDataV1 fakeDefenseLogData = fakeDefenseLogExplanationData.Data;
				if (fakeDefenseLogData.ForceToTapOnRevenge)
				{
					onlinePlayerData = CreateFakeOnlinePlayerData();
					onlinePlayerData.PlayerName = fakeDefenseLogData.PlayerName;
					onlinePlayerData.PlayerRating = fakeDefenseLogData.PlayerExperienceLevel;
					onlinePlayerData.SummaryFriendData.Customization = PlayerCustomizationConverter.Convert(fakeDefenseLogData.Customization);
				}
			}

			_gameManager.EventRaiser.RaiseEvent(
				LevelLoaded,
				() => LevelLoadedEventArgs.From(new FakeOnlineLevelInfo(levelComplexInfo, LevelType, onlinePlayerData)));
		}

		private
		void Server_OnPlayOnlineLevel(
			object sender,
			ServerResponse<PlayOnlineLevelResponse> e)
		{
			// Detached first, so one subscription handles exactly one response; every later
			// request must subscribe again.
			_gameManager.Server.OnPlayOnlineLevel -= Server_OnPlayOnlineLevel;

			// A level is delivered only if the response is complete and the configured coin cost
			// can be taken. The coins are charged here, after the server reply, not when the
			// request is sent.
			if (e.IsSuccess &&
					e.Data != null &&
					e.Data.Level != null)
			{
				if (_gameManager.StoreTaker.TakeCoinsIfPossible(_gameManager.Config.CoinCostForSkipOnlineLevel,
						null, ResourceItemType.Challange, "challangePlay"))
				{
					var onlineLevelInfo = new OnlineLevelInfo(e.Data.Level, e.Data.Player, e.Data.PlaybackStreamId);
					_gameManager.EventRaiser.RaiseEvent(
						LevelLoaded,
						() => LevelLoadedEventArgs.From(onlineLevelInfo));
					return;
				}
			}
			// Every other outcome (server failure, missing data, too few coins) shows the failure
			// popup; LevelLoadingFailed is raised only from the callback given to that popup.
			Action onPerform = () => {
				_gameManager.EventRaiser.RaiseEvent(
					LevelLoadingFailed,
					() => new EventArgs());
			};
			UiManager.Instance.ShowPlayOnlineFailed(null,
			onPerform, LocalizationService.Instance.Get("UI.PlayOnlineFailed"));
		}

		/// <summary>
		/// Mirrors the play-online handler and differs only in the coin reason tag and the popup
		/// text.
		/// </summary>
		private
		void Server_OnRevengeOnlineLevel(
			object sender,
			ServerResponse<RevengeOnlineLevelResponse> e)
		{
			_gameManager.Server.OnRevengeOnlineLevel -= Server_OnRevengeOnlineLevel;

			// As in the play-online handler, IsSuccess, Data and Level must all be present.
			if (e.IsSuccess &&
					e.Data != null &&
					e.Data.Level != null)
			{
				if (_gameManager.StoreTaker.TakeCoinsIfPossible(_gameManager.Config.CoinCostForSkipOnlineLevel,
							 null, ResourceItemType.Challange, "challangeRevenge"))
				{
					var onlineLevelInfo = new OnlineLevelInfo(e.Data.Level, e.Data.Player, e.Data.PlaybackStreamId);
					_gameManager.EventRaiser.RaiseEvent(
						LevelLoaded,
						() => LevelLoadedEventArgs.From(onlineLevelInfo));
					return;
				}
			}
			Action onPerform = () => {
				_gameManager.EventRaiser.RaiseEvent(
					LevelLoadingFailed,
					() => new EventArgs());
			};
			UiManager.Instance.ShowPlayOnlineFailed(null,
				onPerform ,LocalizationService.Instance.Get("UI.RevangeOnlineFailedPlayerIsLogged"));
		}

		/// <summary>
		/// Looks in order for the edit copy, then the play copy, then builds a new starter level. A
		/// null or empty id means the player's own level. This version never returns null.
		/// </summary>
		public
		virtual LevelComplexInfo GetLevelToEdit()
		{
			string levelId = _gameManager.Level.GetCurrentLevelIdToEdit();
			if (string.IsNullOrEmpty(levelId))
				levelId = CommonConstant.PlayerLevel;

			var levelToEdit = _gameManager.Level.GetOfflineEditLevel(levelId);
			if (levelToEdit == null)
				levelToEdit = _gameManager.Level.GetOfflineLevel(levelId);

			if (levelToEdit == null)
				levelToEdit = CreateEmptyLevelComplex(levelId);

			return levelToEdit;
		}

		/// <summary>
		/// Each call builds a new definition. AdditionalData and Statistics keep the zeroed objects
		/// created by LevelComplexInfo's constructor.
		/// </summary>
		private LevelComplexInfo CreateEmptyLevelComplex(string levelId)
		{
			LevelDefinitionV1 levelDefinition = LoadEmptyLevelDefinition();
			LevelInfo levelInfo = CreateLevel(levelDefinition);
			LevelComplexInfo levelComplexInfo = new LevelComplexInfo
												{
													LevelId = levelId,
													Level = levelInfo,
												};
			return levelComplexInfo;
		}

		/// <summary>
		/// Saves locally first, then to the server: the player's own level goes through the online
		/// save request, and any other id through the offline one.
		/// </summary>
		public
		void SetLevelEditToPlay(LevelComplexInfo levelComplex)
		{
			_gameManager.Level.SaveOfflineLevel(levelComplex);

			if (levelComplex.LevelId == CommonConstant.PlayerLevel)
				_gameManager.Server.SaveOnlineLevel(new SaveOnlineLevelRequest(levelComplex));
			else
				_gameManager.Server.SaveOfflineLevel(new SaveOfflineLevelRequest(levelComplex));
		}

		/// <summary>
		/// Copies the play version into the edit slot; an unknown id leaves the edit slot
		/// untouched.
		/// </summary>
		public
		void SetLevelPlayToEdit(string levelId)
		{
			var levelComplexInfo = _gameManager.Level.GetOfflineLevel(levelId);
			if (levelComplexInfo != null)
			{
				_gameManager.Level.SaveOfflineEditLevel(levelComplexInfo);
			}
		}

		/// <summary>
		/// Builds a made-up opponent: the next name from FakePlayerNames, a rating of 3 that is
		/// reused as the experience level, fixed summary numbers, and the default customization
		/// settings passed through PlayerCustomizationRandomizer before conversion.
		/// </summary>
		private static OnlinePlayerData CreateFakeOnlinePlayerData()
		{
			var fakePlayerData = new OnlinePlayerData();
			fakePlayerData.PlayerName = FakePlayerNames.Take();
			fakePlayerData.PlayerRating = 3;
			var defaultPlayerCustomizationSettings = GameManager.Instance.PlayerCustomizationShop.DefaultPlayerCustomizationSettingsAsDictionaryCopy;
			PlayerCustomizationRandomizer.Randomize(defaultPlayerCustomizationSettings, 0.33f);
			fakePlayerData.SummaryFriendData = new PlayerSummaryData
																					{
																						DoorsCount = 4,
																						Coins = 1000,
																						ExperienceLevel = fakePlayerData.PlayerRating,
																						ExperiencePoints = 500,
																						Gems = 32,
																						IsExperienceLevelUpgraded = false,
																						VaultCapacity = 1000,
																						Customization = PlayerCustomizationConverter.Convert(defaultPlayerCustomizationSettings)
																					};
			return fakePlayerData;
		}
	}
}
