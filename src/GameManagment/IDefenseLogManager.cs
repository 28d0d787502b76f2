/*
 * Declares defense log handling. Initialize takes playback stream items, and two getters map each
 * stream to its state, one for streams to show and one for all streams.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IDefenseLogManager
    {
        bool CanShowDefenseLog { get; }
        bool HasAnyDefenseLog { get; }

        void Initialize(PlaybackStreamItem[] streams);

        IDictionary<PlaybackStreamItem, PlaybackStreamState> GetStreamsForShow();
        IDictionary<PlaybackStreamItem, PlaybackStreamState> GetAllStreams();
        void HideDefenseLog();
        void Revenge(string playbackStreamId);
    }
}
