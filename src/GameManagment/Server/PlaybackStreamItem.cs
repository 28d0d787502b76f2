/*
 * Describes one recorded playback stream: its id, the initiating and target player ids, and a
 * LevelStatisticsInfo summary. ToString, GetHashCode and Equals all use PlaybackStreamId alone, so
 * in hash-based collections two items with the same id count as the same item even when their
 * other fields differ.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class PlaybackStreamItem
    {
        public PlaybackStreamItem()
        {
        }

        [FullSerializer.fsProperty("playbackStreamId")]
        public string PlaybackStreamId { get; set; }

        [FullSerializer.fsProperty("initiatingPlayerId")]
        public string InitiatingPlayerId { get; set; }

        [FullSerializer.fsProperty("targetPlayerId")]
        public string TargetPlayerId { get; set; }

        [FullSerializer.fsProperty("summary")]
        public LevelStatisticsInfo Summary { get; set; }

        public override string ToString()
        {
            return PlaybackStreamId;
        }

        public override int GetHashCode()
        {
            // A null id hashes to 0, which agrees with Equals, since two items whose ids are both
            // null compare equal.
            return (PlaybackStreamId != null ? PlaybackStreamId.GetHashCode() : 0);
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a PlaybackStreamItem, including null, compares unequal.
            var playbackStreamItem = obj as PlaybackStreamItem;
            if (playbackStreamItem == null) return false;

            return string.Equals(PlaybackStreamId, playbackStreamItem.PlaybackStreamId);
        }
    }
}
