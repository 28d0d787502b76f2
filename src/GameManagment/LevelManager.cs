/*
 * Manages a fixed campaign of 90 levels in 6 worlds of 15. Each level's and each world's progress
 * is stored as a serialized string keyed by its id, and offline level layouts (LevelComplexInfo)
 * are kept under separate prefixed keys. Initialize must run before any lookup: it builds the
 * level and world dictionaries from storage, creating defaults where nothing is stored, and then
 * reloads bundled level text assets when the game version has changed. Play goes through Start,
 * EndWithFailure and EndWithSuccess, which report to analytics. EndWithSuccess may also save a
 * better score, unlock the next world by star count and raise OnLevelCompleted. Edit levels are
 * serialized and deserialized on background threads, which set properties that callers poll.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    using Passage.Assets.Scripts.GameManagment.Model;
    using Passage.Assets.Scripts.GameManagment.Server;
    using Passage.Assets.Scripts.PassageBoard;
    using Passage.Assets.Scripts.PassageBoard.LevelManagement;
    using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Threading;
    using UnityEngine;

    public class LevelManager : ILevelManager
    {
        /// <summary>
        /// Storage keys for the flags mirrored by the three fields below.
        /// </summary>
        private const string IsOfflineLevelLoadedKey = "Level_IsOfflineLevelLoaded";
        private const string LastLoadedOfflineLevelGameVersion = "Level_LastLoadedOfflineLevelGameVersion";
        private const string IsOnlineLevelSavedKey = "OnlineLevel_IsOnlineLevelSaved";

        private bool _isOfflineLevelLoaded;
        private string _lastLoadedOfflineLevelGameVersion;
        /// <summary>
        /// Null means storage has not been read yet; the IsOnlineLevelSaved getter loads it on
        /// first use.
        /// </summary>
        private bool? _isOnlineLevelSaved = null;

        private readonly ISerializer _serializer;
        private readonly IStorageManager _storageManager;
        private readonly IServerManager _serverManager;
        private readonly IStoreManager _storeManager;
        private readonly IEventRaiser _eventRaiser;
        private readonly IVersionManager _versionManager;
        private readonly IConfigManager _configManager;
        private readonly IProgressionAnalyticsManager _progressionAnalyticsManager;

        /// <summary>
        /// Created in Initialize; they are null until then, so every lookup depends on Initialize
        /// having run.
        /// </summary>
        private Dictionary<string, Level> _levels;
        private Dictionary<string, World> _worlds;
        
        public const int NumberOfLevels = 90;
        public const int NumberOfLevelsInWorld = 15;
        public const int NumberOfWorlds = 6;

        /// <summary>
        /// Static, so the chosen play and edit ids are shared by every LevelManager instance.
        /// </summary>
        private static string _currentLevelIdToPlay;
        private static string _currentLevelIdToEdit;

        /// <summary>
        /// Output of LevelComplexSerializerThread, consumed and cleared by
        /// SaveOfflineEditLevelWithSerializedData.
        /// </summary>
        private string _serialized;
        private string _serializedLevelId;
        /// <summary>
        /// A level's layout key is e.g. "OfflineLevel_World_2_Level_17", and its edit copy is
        /// "OfflineLevel_World_2_Level_17_Edit".
        /// </summary>
        private const string OfflineLevelPrefix = "OfflineLevel_";
        private const string EditSuffix = "_Edit";       
        
        /// <summary>
        /// Level numbers in ids run 1 to 90 across all worlds, e.g. GetLevelId(2, 17) gives
        /// "World_2_Level_17".
        /// </summary>
        private const string LevelIdKey = "World_{0}_Level_{1}";
        private const string WorldIdKey = "World_{0}";

        /// <summary>
        /// Not anchored, so it can match inside a longer string. Group 1 is the world number and
        /// group 2 the level number.
        /// </summary>
        private const string OfflineLevelIdRegex = "World_(\\d+)_Level_(\\d+)";

		/// <summary>
		/// A single instance is reused for every WorldUnlocked event, and its Data is overwritten
		/// on each unlock.
		/// </summary>
		private readonly EventArgs<IWorld> _worldUnlockedEventArgs = new EventArgs<IWorld>();

        public LevelManager(IEventRaiser eventRaiser,
                            ISerializer serializer,
                            IStorageManager storageManager,
                            IServerManager serverManager,
                            IStoreManager storeManager,
                            IVersionManager versionManager,
                            IConfigManager configManager,
                            IProgressionAnalyticsManager progressionAnalyticsManager)
        {
            _eventRaiser = eventRaiser;
            _serializer = serializer;
            _storageManager = storageManager;

            _serverManager = serverManager;
            // Subscribed at construction, which may be before Initialize has built the
            // dictionaries.
            _serverManager.OnInitializedGame += Server_OnInitializedGame;
            _serverManager.OnSavedOnlineLevel += Server_OnSavedOnlineLevel;

            _storeManager = storeManager;
            _versionManager = versionManager;
            _configManager = configManager;
            _progressionAnalyticsManager = progressionAnalyticsManager;
        }

        public bool IsOfflineLevelLoaded
        {
            get
            {
                return _isOfflineLevelLoaded;
            }
        }

        public bool IsOnlineLevelSaved
        {
            get
            {
                if (_isOnlineLevelSaved == null)
                {
                    // The first read goes to storage with false as the default; later reads use
                    // the cached value.
                    _isOnlineLevelSaved = _storageManager.GetBooleanOrSetDefault(IsOnlineLevelSavedKey, false);
                }
                return _isOnlineLevelSaved.GetValueOrDefault();
            }
            private set
            {
                _isOnlineLevelSaved = value;
                // Updates the cached value and the stored value together.
                _storageManager.SetStorageValue(IsOnlineLevelSavedKey, value);
            }
        }

        /// <summary>
        /// Zdarzenie wywoływane kiedy zakończy się inicjalizacja poziomów.
        /// </summary>
        public event EventHandler<System.EventArgs> OnInitialized;

        /// <summary>
        /// Zdarzenie wywoływane po zakończeniu poziomu.
        /// </summary>
        public event EventHandler<EventArgs<ILevel>> OnLevelCompleted;

        /// <summary>
        /// Zdarzenie wywoływane po odblokowaniu świata.
        /// </summary>
        public event EventHandler<EventArgs<IWorld>> WorldUnlocked;

        public bool IsLevelComplexSerialized { get; private set; }

        public bool IsLevelComplexDeserialized { get; set; }

        public LevelComplexInfo Deserialized { get; set; }

        /// <summary>
        /// Levels must be built before worlds, because GetSerializedWorld counts stars and finds
        /// the level candidate by iterating _levels. OnInitialized is raised only after all three
        /// steps.
        /// </summary>
        public void Initialize()
        {
            _levels = new Dictionary<string, Level>();
            _worlds = new Dictionary<string, World>();

            _isOfflineLevelLoaded = _storageManager.GetStorageBoolean(IsOfflineLevelLoadedKey).GetValueOrDefault();
            _lastLoadedOfflineLevelGameVersion = _storageManager.GetStorageString(LastLoadedOfflineLevelGameVersion);

            InitializeLevels();
            InitializeWorlds();
            InitializeLevelComplexInfoFromResources();

            _eventRaiser.RaiseEvent(this.OnInitialized, () => new System.EventArgs());
        }

        /// <summary>
        /// Increments the world after every 15th level, so levels 1-15 get world 1 and level 16
        /// starts world 2 with id "World_2_Level_16".
        /// </summary>
        private void InitializeLevels()
        {
            int world = 1;

            for(int i = 1; i <= NumberOfLevels; i++)
            {
                var levelId = GetLevelId(world, i);
                var level = GetSerializedLevel(levelId, world, i);
                _levels.Add(levelId, level);

                if(i % NumberOfLevelsInWorld == 0)
                {
                    world++;
                }
            }
        }

        private void InitializeWorlds()
        {
            for(int i = 1; i <= NumberOfWorlds; i++)
            {
                var worldId = GetWorldId(i);
                var world = GetSerializedWorld(worldId, i);
                _worlds.Add(worldId, world);
            }
        }

        /// <summary>
        /// Ładuje komplety poziomów z Resources i zapisuje je jako power offline levels
        /// </summary>
        private void InitializeLevelComplexInfoFromResources()
        {
            // Reloads when the assets were never loaded or when the stored game version differs
            // from the running one. Both markers are stored afterwards.
            if (!_isOfflineLevelLoaded || _lastLoadedOfflineLevelGameVersion != _versionManager.Version)
            {
                var loadedTextAssets = Resources.LoadAll<TextAsset>("Levels");
                foreach(var textAsset in loadedTextAssets)
                {
                    // Each asset's name becomes the level id, and its text is stored unparsed
                    // under the offline level key.
                    SaveRawOfflineLevel(textAsset.name, textAsset.text);
                }

                _isOfflineLevelLoaded = true;
                _storageManager.SetStorageValue(IsOfflineLevelLoadedKey, _isOfflineLevelLoaded);

                _lastLoadedOfflineLevelGameVersion = _versionManager.Version;
                _storageManager.SetStorageValue(LastLoadedOfflineLevelGameVersion, _versionManager.Version);
            }
        }

        /// <summary>
        /// Stored progress wins over defaults, but Name is always rebuilt from the stored Number. A
        /// new level gets 250 + world*250 coins, e.g. 500 in world 1 and 1750 in world 6.
        /// </summary>
        private Level GetSerializedLevel(string levelId, int world, int level)
        {
            Level levelObj;
            var serialized = _storageManager.GetStorageString(levelId);

            if (!string.IsNullOrEmpty(serialized))
            {
                levelObj = _serializer.Deserialize<Level>(serialized);
                levelObj.Name = string.Format("UI.LevelTitle.LevelNr{0}", levelObj.Number);
            }
            else
            {
                levelObj = new Level() { 
                                Id = levelId, 
                                Name = string.Format("UI.LevelTitle.LevelNr{0}", level),
                                Number = level,
                                WorldNumber = world,
                                Coins = 250 + world*250
                            };

                serialized = _serializer.Serialize(levelObj);
                _storageManager.SetStorageValue(levelId, serialized);
            }

            return levelObj;
        }

        /// <summary>
        /// IsUnlocked is computed only when no world is stored yet. WorldUnlockStarsRequired must
        /// have an entry at index world - 1 for each of the 6 worlds.
        /// </summary>
        private World GetSerializedWorld(string worldId, int world)
        {
            int stars = this.GetCurrentLevelStars();
            var levelCandidate = this.GetCurrentLevelCandidate();
            var starsRequired = _configManager.WorldUnlockStarsRequired[world - 1];

            Model.World worldObj;
            var serialized = _storageManager.GetStorageString(worldId);

            if(!string.IsNullOrEmpty(serialized))
            {
                worldObj = _serializer.Deserialize<World>(serialized);
            }
            else
            {
                worldObj = new World()
                            {
                                Id = worldId,
                                Number = world,
                                IsUnlocked = (stars >= starsRequired) || (levelCandidate.WorldNumber >= world)  //1 świat musi być odblokowany dla każdego(stworzony w ilu).
                            };

                serialized = _serializer.Serialize(worldObj);
                _storageManager.SetStorageValue(worldId, serialized);
            }

            return worldObj;
        }

        /// <summary>
        /// Returns null for an id not in the dictionary.
        /// </summary>
        public ILevel GetLevel(string levelId)
        {
            return GetLevelInner(levelId);
        }

        private Level GetLevelInner(string levelId)
        {
            Level level = null;
            _levels.TryGetValue(levelId, out level);

            return level;
        }

        public IWorld GetWorld(int worldNumber)
        {
            Model.World world = null;
            _worlds.TryGetValue(this.GetWorldIdByNumber(worldNumber), out world);
            return world;
        }

        public IWorld GetWorld(string worldId)
        {
            Model.World world = null;
            _worlds.TryGetValue(worldId, out world);
            return world;
        }

        public void UnlockWorld(string worldId)
        {
            Model.World world = null;
            _worlds.TryGetValue(worldId, out world);
            UnlockWorld(world);
        }

        /// <summary>
        /// Saves the world and raises WorldUnlocked through the static EventRaiser.Instance rather
        /// than the injected raiser. A world that is already unlocked is saved and announced again.
        /// </summary>
        private void UnlockWorld(Model.World world)
        {
            world.IsUnlocked = true;

            var serialized = this._serializer.Serialize(world);
            _storageManager.SetStorageValue(world.Id, serialized);

            this._worldUnlockedEventArgs.Data = world;

            Passage.Assets.Scripts.EventRaiser.Instance.RaiseEvent(this.WorldUnlocked, this._worldUnlockedEventArgs);
        }

        /// <summary>
        /// Other methods here read this sequence as running from level 1 upward, e.g. GetPrevLevel
        /// counts positions in it.
        /// </summary>
        public IEnumerable<ILevel> GetLevels()
        {
            foreach(var level in _levels)
            {
                yield return level.Value;
            }
        }

        /// <summary>
        /// Sums stars only over the leading run of completed levels. If levels 1-3 are complete
        /// with 3, 2 and 3 stars and level 4 is not, the result is 8, even when level 5 is
        /// complete.
        /// </summary>
        public int GetCurrentLevelStars()
        {
            var levels = this.GetLevels();

            var stars = 0;
            foreach(var level in levels)
            {
                if (!level.IsCompleted)
                {
                    break;
                }

                stars += level.Stars.GetValueOrDefault();
            }

            return stars;
        }

        public void SetCurrentLevelIdToPlay(string levelId)
        {
            LevelManager._currentLevelIdToPlay = levelId;
        }

        public string GetCurrentLevelIdToPlay()
        {
            return LevelManager._currentLevelIdToPlay;
        }

        /// <summary>
        /// Takes the number from the id text through the regex, not from the dictionary.
        /// "World_2_Level_17" gives 17, and an empty or non-matching id gives null.
        /// </summary>
        public int? GetCurrentLevelNumberToPlay()
        {
            var levelId = this.GetCurrentLevelIdToPlay();

            if (string.IsNullOrEmpty(levelId))
            {
                return null;
            }

            return this.GetLevelNumberFromId(levelId);
        }

        public void SetCurrentLevelIdToEdit(string levelId)
        {
            LevelManager._currentLevelIdToEdit = levelId;
        }

        public string GetCurrentLevelIdToEdit()
        {
            return LevelManager._currentLevelIdToEdit;
        }

        public bool IsOfflineLevelId(string levelId)
        {
            int worldNumber;
            int levelNumber;
            return IsOfflineLevelId(levelId, out worldNumber, out levelNumber);
        }

        /// <summary>
        /// Both out values stay 0 whenever false is returned.
        /// </summary>
        private bool IsOfflineLevelId(string levelId, out int worldNumber, out int levelNumber)
        {
            worldNumber = 0;
            levelNumber = 0;

            if(string.IsNullOrEmpty(levelId))
            {
                return false;
            }

            var match = Regex.Match(levelId, OfflineLevelIdRegex);
            if (!match.Success)
            {
                return false;
            }

            worldNumber = int.Parse(match.Groups[1].Value);
            levelNumber = int.Parse(match.Groups[2].Value);
            return true;
        }

        public void SaveOfflineLevel(LevelComplexInfo levelComplex)
        {
            var serialized = _serializer.Serialize(levelComplex);
            SaveOfflineLevel(levelComplex.LevelId, serialized);
        }

        private void SaveOfflineLevel(string levelId, string serialized)
        {
            _storageManager.SetStorageValue(this.GetOfflineLevelKey(levelId), serialized);
        }

        /// <summary>
        /// Uses the same key as SaveOfflineLevel but stores the text through SetStorageRawValue.
        /// </summary>
        private void SaveRawOfflineLevel(string levelId, string serialized)
        {
            _storageManager.SetStorageRawValue(this.GetOfflineLevelKey(levelId), serialized);
        }

        public LevelComplexInfo GetOfflineLevel(string levelId)
        {
            string serialized = _storageManager.GetStorageString(this.GetOfflineLevelKey(levelId));
            return _serializer.Deserialize<LevelComplexInfo>(serialized);
        }

        /// <summary>
		/// Asynchronously returns the offline edit level.
		/// </summary>
		/// <param name="levelId">Level identifier</param>
        public void LevelComplexEditAsyncDeserializer(string levelId)
        {
            // The string is read on the calling thread. The flag and result are then cleared
            // before the worker starts, so a caller polling IsLevelComplexDeserialized sees false
            // until this load finishes.
            string serialized = this._storageManager.GetStorageString(this.GetOfflineLevelEditKey(levelId));
            this.IsLevelComplexDeserialized = false;
            this.Deserialized = null;
            var levelDeserializerThread = new Thread(this.LevelComplexDeserializerThread);
            levelDeserializerThread.Start(serialized);
        }

        /// <summary>
		/// Deserializes param LevelComplexInfo to global Deserialized field.
		/// </summary>
		/// <param name="serializedObject">Serialized level complex</param>
        private void LevelComplexDeserializerThread(object serializedObject)
        {
            var serialized = (string)serializedObject;
            // Deserialized is assigned before the flag is set, so the result is in place by the
            // time the flag reads true on this thread.
            this.Deserialized = this._serializer.Deserialize<LevelComplexInfo>(serialized);
            this.IsLevelComplexDeserialized = true;
        }

        public void SaveOfflineEditLevel(LevelComplexInfo levelComplex)
        {
            var serialized = _serializer.Serialize(levelComplex);
            _storageManager.SetStorageValue(this.GetOfflineLevelEditKey(levelComplex.LevelId), serialized);
        }

        /// <summary>
        /// Needs a finished LevelComplexAsyncSerializer run; otherwise it logs and returns. The
        /// buffered data is cleared after saving, so each result is written at most once.
        /// </summary>
        public void SaveOfflineEditLevelWithSerializedData()
        {
            if (!this.IsLevelComplexSerialized || string.IsNullOrEmpty(this._serialized) || string.IsNullOrEmpty(this._serializedLevelId))
            {
                Debug.LogError("próba zapisania niezserializowanego levelu");
                return;
            }

            this._storageManager.SetStorageValue(this.GetOfflineLevelEditKey(this._serializedLevelId), this._serialized);
            this.IsLevelComplexSerialized = false;
            this._serialized = string.Empty;
            this._serializedLevelId = string.Empty;
        }

        public void LevelComplexAsyncSerializer(LevelComplexInfo levelComplex)
        {
            // The flag is reset before the worker starts; the worker sets the text and id, then
            // raises the flag.
            this.IsLevelComplexSerialized = false;
            var levelSerializerThread = new Thread(this.LevelComplexSerializerThread);
            levelSerializerThread.Start(levelComplex);
        }

        private void LevelComplexSerializerThread(object levelComplexObject)
        {
            LevelComplexInfo levelComplex = (LevelComplexInfo)levelComplexObject;
            this._serialized = _serializer.Serialize<LevelComplexInfo>(levelComplex);
            this._serializedLevelId = levelComplex.LevelId;
            this.IsLevelComplexSerialized = true;
        }

        public LevelComplexInfo GetOfflineEditLevel(string levelId)
        {
            string serialized = _storageManager.GetStorageString(this.GetOfflineLevelEditKey(levelId));
            return _serializer.Deserialize<LevelComplexInfo>(serialized);
        }

        #region PowerOffline helpers

        /// <summary>
        /// Linear search over the dictionary; returns null when no level has that number.
        /// </summary>
        public string GetLevelIdByNumber(int levelNumber)
        {
            foreach (var level in _levels)
            {
                if (level.Value.Number == levelNumber)
                {
                    return level.Key;
                }
            }
            return null;
        }

        public string GetWorldIdByNumber(int worldNumber)
        {
            foreach (var world in _worlds)
            {
                if (world.Value.Number == worldNumber)
                {
                    return world.Key;
                }
            }
            return null;
        }


        /// <summary>
        /// Returns 0 for a null or unknown id, and callers such as CanStart and GetPrevLevel treat
        /// 0 as no level.
        /// </summary>
        public int GetLevelNumberById(string levelId)
        {
            if (levelId == null)
            {
                return 0;
            }

            if (_levels.ContainsKey(levelId))
            {
                return _levels[levelId].Number;
            }
            return 0;
        }

        /// <summary>
        /// Walks levels while remembering the last completed one. At the first incomplete level it
        /// returns that level if it can start, else the last completed one. If levels 1-15 are done
        /// and world 2 is locked, level 16 fails CanStart and level 15 is returned. A fresh game
        /// returns level 1.
        /// </summary>
        public ILevel GetCurrentLevel()
        {
            ILevel level_to_return = null;
            foreach (var level in GetLevels())
            {
                //poprzedni level jest zakończony
                if (level.IsCompleted)
                {
                    level_to_return = level;
                    continue;
                }

                //kandydat na aktualnego levela
                if (CanStart(level.Id))
                {
                    return level;
                }

                return level_to_return;
            }

            //wszystkie levele uko?czone
            return level_to_return;
        }

        /// <summary>
        /// Same walk as GetCurrentLevel but without CanStart, so it never reads _worlds; that lets
        /// GetSerializedWorld use it while the worlds are still being built.
        /// </summary>
        private ILevel GetCurrentLevelCandidate()
        {
            ILevel levelToReturn = null;

            foreach (var level in this.GetLevels())
            {
                //poprzedni level jest zakończony
                if (level.IsCompleted)
                {
                    levelToReturn = level;
                    continue;
                }

                //kandydat na aktualnego levela
                return level;
            }

            //wszystkie levele uko?czone
            return levelToReturn;
        }

        /// <summary>
        /// For level 17, prevLevelNumber starts at 16 and reaches 0 on the 16th level yielded.
        /// Level 1 returns null, and an unknown id starts at -1, never reaches 0 and also returns
        /// null.
        /// </summary>
        public ILevel GetPrevLevel(string currentLevelId)
        {
            var levelNumber = GetLevelNumberById(currentLevelId);
            var prevLevelNumber = levelNumber - 1;

            if (prevLevelNumber == 0)
            {
                return null;
            }

            foreach (var level in GetLevels())
            {
                prevLevelNumber -= 1;

                if(prevLevelNumber == 0)
                {
                    return level;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the level yielded right after the matching id; null for the last level or an
        /// unknown id.
        /// </summary>
        public ILevel GetNextLevel(string currentLevelId)
        {
            var currentLevelFound = false;

            foreach (var level in GetLevels())
            {
                if (currentLevelFound)
                {
                    return level;
                }

                if (level.Id == currentLevelId)
                {
                    currentLevelFound = true;
                }
            }
            return null;
        }

        /// <summary>
        /// Level 1 and unknown ids give a number of 0 or less and may always start. Any other level
        /// needs its world unlocked and the level numbered one below it completed.
        /// </summary>
        public bool CanStart(string levelId)
        {
            int levelNumber = GetLevelNumberById(levelId) - 1;

            if (levelNumber > 0)
            {
                var level = GetLevel(levelId);
                var world = GetWorld(level.WorldNumber);
                var prevLevel = GetLevel(GetLevelIdByNumber(levelNumber));

                return world.IsUnlocked && prevLevel.IsCompleted;
            }
            return true;
        }

        public void Start(string levelId)
        {
            var level = GetLevelInner(levelId);
            this._progressionAnalyticsManager.StartLevel(level);
            level.IsRunning = true;
        }

        public void EndWithFailure(string levelId)
        {
            var level = GetLevelInner(levelId);
            this._progressionAnalyticsManager.FailLevel(level);
            level.IsRunning = false;
        }

        /// <summary>
        /// IsCompleted is set in memory on every success. The level is stored and OnLevelCompleted
        /// is raised only when the score beats the best so far, with a missing score counting as 0,
        /// so a first completion scoring 0 saves nothing.
        /// </summary>
        public void EndWithSuccess(string levelId, int stars, int score)
        {
            var level = GetLevelInner(levelId);
            this._progressionAnalyticsManager.CompleteLevel(level, score);
            level.IsRunning = false;
            level.IsCompleted = true;

            if (score > level.Score.GetValueOrDefault())
            {
                level.Score = score;
                level.Stars = stars;
                var serialized = _serializer.Serialize<Level>(level);
                _storageManager.SetStorageValue(levelId, serialized);

                // Clamped, so finishing a world-6 level checks world 6 itself.
                var nextWorldNumber = Math.Min(level.WorldNumber + 1, NumberOfWorlds);
                var nextWorld = this.GetWorld(GetWorldId(nextWorldNumber));
                if (!nextWorld.IsUnlocked)
                {
                    var currentStars = this.GetCurrentLevelStars();
                    // Compares against the leading-run star total from GetCurrentLevelStars, not
                    // the sum over all levels.
                    var starsRequired = _configManager.WorldUnlockStarsRequired[nextWorldNumber - 1];
                    if (currentStars >= starsRequired)
                    {
                        UnlockWorld(nextWorld.Id);
                    }
                }

                this._eventRaiser.RaiseEvent(this.OnLevelCompleted, () => new EventArgs<ILevel>(level));
            }
        }

        public void Restart(string levelId)
        {
            var level = GetLevelInner(levelId);
        }

        public bool HasPrincess(string levelId)
        {
            var level = GetLevelInner(levelId);
            return HasPrincess(level);
        }

        public bool HasPrincess(ILevel level)
        {
            // Every third level number that is not yet completed, e.g. 3, 6 and 9.
            return !level.IsCompleted && level.Number % 3 == 0;
        }

        public string GetOfflineLevelKey(string levelId)
        {
            return OfflineLevelPrefix + levelId;
        }

        private string GetOfflineLevelEditKey(string levelId)
        {
            return this.GetOfflineLevelKey(levelId) + EditSuffix;
        }

        public static string GetLevelId(int worldNumber, int levelNumber)
        {
            return string.Format(LevelIdKey, worldNumber, levelNumber);
        }

        public static string GetWorldId(int worldNumber)
        {
            return string.Format(WorldIdKey, worldNumber);
        }

        private int? GetLevelNumberFromId(string levelId)
        {
            int worldNumber;
            int levelNumber;
            if (IsOfflineLevelId(levelId, out worldNumber, out levelNumber))
            {
                return levelNumber;
            }

            return null;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Stores each level layout the server sends and marks offline levels as loaded. The stored
        /// game version is not updated here.
        /// </summary>
        private void Server_OnInitializedGame(object sender, ServerResponse<InitializeGameResponse> e)
        {
            if (e.IsSuccess)
            {
                if (e.Data != null && e.Data.Levels != null)
                {
                    foreach(var levelComplex in e.Data.Levels)
                    {
                        this.SaveOfflineLevel(levelComplex);
                    }
                }

                _isOfflineLevelLoaded = true;
                _storageManager.SetStorageValue(IsOfflineLevelLoadedKey, _isOfflineLevelLoaded);
            }
        }

        /// <summary>
        /// Only a successful save sets the flag; a failure leaves any earlier value unchanged.
        /// </summary>
        private void Server_OnSavedOnlineLevel(object sender, ServerResponse<SaveOnlineLevelResponse> e)
        {
            if (e.IsSuccess)
            {
                this.IsOnlineLevelSaved = true;
            }
        }
        #endregion
    }
}
