/*
 * Level and world service: it lists levels, maps level and world ids to numbers and back, and
 * remembers one level id to play and another to edit. A level's run is driven by CanStart, Start,
 * then EndWithFailure, EndWithSuccess or Restart, each keyed by level id. Offline and editor
 * levels are handled as LevelComplexInfo, with async-named serialize and deserialize methods next
 * to status flags and a settable Deserialized holder. OnInitialized, OnLevelCompleted and
 * WorldUnlocked notify listeners.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface ILevelManager
    {
        event EventHandler<System.EventArgs> OnInitialized;
        event EventHandler<EventArgs<ILevel>> OnLevelCompleted;
        event EventHandler<EventArgs<IWorld>> WorldUnlocked;
        bool IsOfflineLevelLoaded { get; }
        bool IsOnlineLevelSaved { get; }
        bool IsLevelComplexSerialized { get; }
        /// <summary>
        /// The only status flag with a setter; it pairs with the settable Deserialized below.
        /// </summary>
        bool IsLevelComplexDeserialized { get; set; }
        LevelComplexInfo Deserialized { get; set; }
        void Initialize();

        IEnumerable<ILevel> GetLevels();

        /// <summary>
        /// Returns stars as a plain int, while ILevel.Stars is nullable.
        /// </summary>
        int GetCurrentLevelStars();

        ILevel GetLevel(string levelId);
        ILevel GetPrevLevel(string currentLevelId);
        ILevel GetNextLevel(string currentLevelId);
        /// <summary>
        /// World lookup comes in two overloads, by number or by id; GetWorldIdByNumber maps the
        /// first to the second.
        /// </summary>
        IWorld GetWorld(int worldNumber);
        IWorld GetWorld(string worldId);
        void UnlockWorld(string worldId);

        void SetCurrentLevelIdToPlay(string levelId);
        string GetCurrentLevelIdToPlay();
        /// <summary>
        /// Nullable, so there can be a current level id to play with no number returned for it.
        /// </summary>
        int? GetCurrentLevelNumberToPlay();

        void SetCurrentLevelIdToEdit(string levelId);
        string GetCurrentLevelIdToEdit();


        /// <summary>
        /// Tells offline level ids apart, the kind that SaveOfflineLevel and GetOfflineLevel work
        /// with.
        /// </summary>
        bool IsOfflineLevelId(string levelId);
        void SaveOfflineLevel(LevelComplexInfo levelComplex);
        LevelComplexInfo GetOfflineLevel(string levelId);

        /// <summary>
        /// The edit-level pipeline: deserialization starts from a level id, and serialization from
        /// a LevelComplexInfo; SaveOfflineEditLevelWithSerializedData takes no argument and so
        /// works from state already held.
        /// </summary>
        void LevelComplexEditAsyncDeserializer(string levelId);
        void SaveOfflineEditLevel(LevelComplexInfo levelComplex);
        void SaveOfflineEditLevelWithSerializedData();
        void LevelComplexAsyncSerializer(LevelComplexInfo levelComplex);
        LevelComplexInfo GetOfflineEditLevel(string levelId);

        ILevel GetCurrentLevel();
        string GetLevelIdByNumber(int levelNumber);
        int GetLevelNumberById(string levelId);
        string GetWorldIdByNumber(int worldNumber);

        /// <summary>
        /// A query kept apart from Start, so a caller can check a level id before starting it.
        /// </summary>
        bool CanStart(string levelId);
        void Start(string levelId);
        void EndWithFailure(string levelId);
        /// <summary>
        /// Only the success path takes stars and score; failure and restart take just the level id.
        /// </summary>
        void EndWithSuccess(string levelId, int stars, int score);
        void Restart(string levelId);
        /// <summary>
        /// HasPrincess comes in two overloads, taking either a level id or an ILevel.
        /// </summary>
        bool HasPrincess(string levelId);
        bool HasPrincess(ILevel level);
        string GetOfflineLevelKey(string levelId);
    }
}
