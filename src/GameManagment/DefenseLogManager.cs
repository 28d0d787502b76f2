/*
 * Tracks replays of attacks on the player as playback streams, each with a state that is saved in
 * storage as an int keyed by stream id. Initialize builds the stream map from the stored states.
 * It then marks every stream still New as Watched, steals its collected coins from the vault, and
 * sets the flag that lets the log be shown until HideDefenseLog. The New streams are cached on the
 * first call to GetStreamsForShow and kept for display while their states are updated in place.
 * While the tutorial forces a fake revenge, state changes and steals are skipped. A successful
 * online-level save marks every stream Removed.
 */
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment.Server;
namespace Passage.Assets.Scripts.GameManagment
{
    public class DefenseLogManager : IDefenseLogManager
    {
        /// <summary>
        /// Set only by HideDefenseLog and never cleared here, so once hidden the log stays hidden
        /// for this instance.
        /// </summary>
        private bool _showedDefenseLog;

        private bool _hasStreamForShow;

        /// <summary>
        /// A stream that has nothing stored gets the enum value 0.
        /// </summary>
        private IDictionary<PlaybackStreamItem, PlaybackStreamState> _streams;
        private IDictionary<PlaybackStreamItem, PlaybackStreamState> _streamsForShow;

        private readonly IVaultManager _vaultManager;
        private readonly IPrincessManager _princessManager;
        private readonly IStorageManager _storageManager;
        private readonly IServerManager _serverManager;

        public DefenseLogManager(IVaultManager vaultManager, IPrincessManager princessManager, IStorageManager storageManager, IServerManager serverManager)
        {
            _vaultManager = vaultManager;
            _princessManager = princessManager;
            _storageManager = storageManager;
            _serverManager = serverManager;
            _serverManager.OnSavedOnlineLevel += ServerManager_OnSavedOnlineLevel;           
        }

        public bool CanShowDefenseLog
        {
            get { return !_showedDefenseLog && _hasStreamForShow; }
        }

        public bool HasAnyDefenseLog { get; private set; }

        /// <summary>
        /// True while the tutorial shows its fake defense log and forces a tap on revenge.
        /// </summary>
        private static bool IsFakeRevengeForced
        {
            get { return MainStoryProvider.PersistentContext.Output.DefenseLogExplanation.ForceToShowFakeDefenseLog && MainStoryProvider.PersistentContext.Output.DefenseLogExplanation.Data.ForceToTapOnRevenge; }
        }

        public void Initialize(PlaybackStreamItem[] streams)
        {
            // Returns before any map is built, so HasAnyDefenseLog and the show flag stay false.
            if(streams == null || !streams.Any())
            {
                return;
            }
            HasAnyDefenseLog = streams.Length > 0;
            InitializePlaybackStreams(streams);
            // Must follow InitializePlaybackStreams. It caches the New streams before the loop
            // marks them Watched, so they stay in the set to show.
            var streamsForShow = GetStreamsForShow();
            // The keys are copied because SetPlaybackStreamStatus writes into this same
            // dictionary, and changing a Dictionary while enumerating it throws.
            foreach (var key in streamsForShow.Keys.ToList())
            {
                // Set inside the loop, so it becomes true only when at least one stream was New.
                _hasStreamForShow = true;
                SetPlaybackStreamStatus(key.PlaybackStreamId, PlaybackStreamState.Watched);
                // In the forced tutorial case no coins are taken, and SetPlaybackStreamStatus also
                // returns early, so the stored state stays New.
                if (!IsFakeRevengeForced)
                {
                    _vaultManager.Steal(key.Summary.CollectedCoinsValue);
                }
            }
        }

        public IDictionary<PlaybackStreamItem, PlaybackStreamState> GetStreamsForShow()
        {
            // Built once per instance and then returned as is; later state changes are written
            // into its values.
            if(_streamsForShow != null)
            {
                return _streamsForShow;
            }
            _streamsForShow = new Dictionary<PlaybackStreamItem, PlaybackStreamState>();
            foreach (var stream in _streams)
            {
                if (stream.Value == PlaybackStreamState.New)
                {
                    _streamsForShow.Add(stream.Key, stream.Value);
                }
            }
            return _streamsForShow;
        }

        public IDictionary<PlaybackStreamItem, PlaybackStreamState> GetAllStreams()
        {
            return _streams; 
        }

        public void HideDefenseLog()
        {
            _showedDefenseLog = true;
        }

        private void InitializePlaybackStreams(PlaybackStreamItem[] streams)
        {
            _streams = new Dictionary<PlaybackStreamItem, PlaybackStreamState>();

            // Streams without a summary or with a Time of 0 or less are left out of every map.
            foreach (var playbackStreamItem in streams.Where(playbackStreamItem => playbackStreamItem.Summary != null && playbackStreamItem.Summary.Time > 0f))
            {
                _streams.Add(playbackStreamItem, (PlaybackStreamState)_storageManager.GetStorageInt(GetPlaybackStreamItemKey(playbackStreamItem.PlaybackStreamId)).GetValueOrDefault());
            }
        }

        public void Revenge(string playbackStreamId)
        {
            if (IsFakeRevengeForced)
            {
                return;
            }
            // Saving Revanged means the next Initialize no longer counts this stream as New.
            SetPlaybackStreamStatus(playbackStreamId, PlaybackStreamState.Revanged);
        }

        /// <summary>
        /// A null map means Initialize built nothing, for example when a save event arrives before
        /// any streams were loaded.
        /// </summary>
        private void RemoveAllStreams()
        {
            if (_streams == null) return;
            foreach (var key in _streams.Keys.ToList())
            {
                SetPlaybackStreamStatus(key.PlaybackStreamId, PlaybackStreamState.Removed);
            }
        }

        private void SetPlaybackStreamStatus(string playbackStreamId, PlaybackStreamState state)
        {
            if (IsFakeRevengeForced)
            {
                return;
            }
            // Matching is by id, so every key that carries this id is updated.
            foreach (var key in _streams.Keys.ToList())
            {
                if (key.PlaybackStreamId == playbackStreamId)
                {
                    _streams[key] = state;
                }                
            }

            foreach (var key in _streamsForShow.Keys.ToList())
            {
                if (key.PlaybackStreamId == playbackStreamId)
                {
                    _streamsForShow[key] = state;
                }
            }

            // The state is saved even when no key in the maps matches the id.
            _storageManager.SetStorageValue(GetPlaybackStreamItemKey(playbackStreamId), (int)state);
        }

        private void ServerManager_OnSavedOnlineLevel(object sender, ServerResponse<SaveOnlineLevelResponse> e)
        {
            RemoveAllStreams();
        }

        private string GetPlaybackStreamItemKey(string playbackStreamItemId)
        {
            return string.Format("ShowedPlaybackStreamItem_{0}", playbackStreamItemId);
        }
    }
}
