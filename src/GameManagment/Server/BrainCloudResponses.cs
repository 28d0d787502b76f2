/*
 * Defines the shapes that FullSerializer maps to and from JSON, with each fsProperty attribute
 * naming the JSON key for its property. The non-generic server response carries a status code, an
 * optional reason code and a message. The generic server response inherits those fields and adds a
 * typed data payload. Entity list responses nest each typed payload inside a per-entity object
 * under "data". Request types are filled through their constructors and then serialized as they
 * stand.
 */
using System.Collections.Generic;
using FullSerializer;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// To reach a typed payload from this list, go through Entities[i].Data, because each entity
    /// wraps its payload in its own object.
    /// </summary>
    public class UserEntityListResponse<T> where T : class
    {
        public UserEntityListResponse() { }

        [fsProperty("userId")]
        public string UserId { get; set; }

        [fsProperty("entities")]
        public UserEntityResponse<T>[] Entities { get; set; }
    }

    public class UserEntityResponse<T> where T : class
    {
        public UserEntityResponse() { }

        [fsProperty("data")]
        public T Data { get; set; }
    }

    /// <summary>
    /// Inherits the status fields, so a single deserialized object holds both the outcome and the
    /// typed data payload.
    /// </summary>
    public class BrainCloudServerResponse<T> : BrainCloudServerResponse
    {
        public BrainCloudServerResponse() { }

        [fsProperty("data")]
        public T Data { get; set; }
    }

    public class BrainCloudServerResponse
    {
        public BrainCloudServerResponse() { }

        [fsIgnore]
        public bool IsSuccess
        {
            // Success depends only on Status being exactly 200, so a status of 201 or 403 gives
            // false. fsIgnore keeps this property out of the JSON.
            get { return Status == 200; }
        }

        [fsProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// Nullable, so it can stay null when no code is set, which is distinct from an explicit 0.
        /// </summary>
        [fsProperty("reason_code")]
        public int? ReasonCode { get; set; }

        [fsProperty("status_message")]
        public string StatusMessage { get; set; }
    }

    public class WhereQuery
    {
        public WhereQuery() { }

        public WhereQuery(string entityType)
        {
            EntityType = entityType;
        }

        [fsProperty("entityType")]
        public string EntityType { get; set; }
    }

    public class SetCastleNameRequest
    {
        public SetCastleNameRequest(string castleName)
        {
            CastleName = castleName;
        }

        /// <summary>
        /// The private setter means callers can only supply the name through the constructor.
        /// </summary>
        [fsProperty("castleName")]
        public string CastleName { get; private set; }
    }

    public class SetCastleNameResponse
    {
        [fsProperty("castleName")]
        public string CastleName { get; set; }
    }

    public class UpdateGlobalSingletonRequest<T>
    {
        public UpdateGlobalSingletonRequest(string entityType, string indexedId, T data)
        {
            EntityType = entityType;
            IndexedId = indexedId;
            Data = data;
            // Every new request starts with TimeToLive set to 0 and the single ACL entry below.
            // Callers can replace either one through its public setter before serialization.
            TimeToLive = 0;

            Acl = new Dictionary<string, int> {
                { "other", 2 }
            };
        }

        [fsProperty("entityType")]
        public string EntityType { get; set; }

        [fsProperty("indexedId")]
        public string IndexedId { get; set; }

        [fsProperty("timeToLive")]
        public int TimeToLive { get; set; }

        [fsProperty("acl")]
        public Dictionary<string, int> Acl { get; set; }

        [fsProperty("data")]
        public T Data { get; set; }
    }

    public class BrainCloudScriptResponse<T>
    {
        public BrainCloudScriptResponse() { }

        [fsProperty("response")]
        public T Response { get; set; }

        /// <summary>
        /// Read straight from the JSON. It is separate from the status-based IsSuccess on the
        /// server response types.
        /// </summary>
        [fsProperty("success")]
        public bool Success { get; set; }
    }

    public class WakeUpPrincessRequest
    {
        public WakeUpPrincessRequest(int princessCollected, bool updateRanking, PlayerData player)
        {
            PrincessCollected = princessCollected;
            UpdateRanking = updateRanking;
            Player = player;
        }

        [fsProperty("princessCollected")]
        public int PrincessCollected { get; set; }

        [fsProperty("updateRanking")]
        public bool UpdateRanking { get; set; }

        [fsProperty("player")]
        public PlayerData Player { get; set; }
    }

    /// <summary>
    /// With no properties, deserializing into this type reads none of the response's fields.
    /// </summary>
    public class WakeUpPrincessResponse
    {
        public WakeUpPrincessResponse() { }
    }

    public class SkipOnlineLevelRequest
    {
        public SkipOnlineLevelRequest(string playbackStreamId, PlayerData player)
        {
            PlaybackStreamId = playbackStreamId;
            Player = player;
        }

        [fsProperty("playbackStreamId")]
        public string PlaybackStreamId { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null unless it is assigned after
        /// construction.
        /// </summary>
        [fsProperty("excludePlayerIds")]
        public string[] ExcludePlayerIds { get; set; }

        [fsProperty("player")]
        public PlayerData Player { get; set; }
    }
}
