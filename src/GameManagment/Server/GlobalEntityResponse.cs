/*
 * A generic envelope for one stored entity: identifying strings, a version number, expiry and
 * timestamp values, and a payload Data of type T. The class constraint on T means the payload is
 * always a reference type, so Data can be null.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class GlobalEntityResponse<T> where T : class
    {
        public GlobalEntityResponse()
        {
        }

        [FullSerializer.fsProperty("gameId")]
        public string GameId { get; set; }

        [FullSerializer.fsProperty("entityId")]
        public string EntityId { get; set; }

        [FullSerializer.fsProperty("ownerId")]
        public string OwnerId { get; set; }

        [FullSerializer.fsProperty("entityType")]
        public string EntityType { get; set; }

        [FullSerializer.fsProperty("entityIndexedId")]
        public string EntityIndexedId { get; set; }

        [FullSerializer.fsProperty("version")]
        public int Version { get; set; }

        [FullSerializer.fsProperty("data")]
        public T Data { get; set; }

        /// <summary>
        /// ExpiresAt, CreatedAt and UpdatedAt are longs while TimeToLive is an int; they are stored
        /// exactly as received, and no unit conversion happens here.
        /// </summary>
        [FullSerializer.fsProperty("expiresAt")]
        public long ExpiresAt { get; set; }

        [FullSerializer.fsProperty("timeToLive")]
        public int TimeToLive { get; set; }

        [FullSerializer.fsProperty("createdAt")]
        public long CreatedAt { get; set; }

        [FullSerializer.fsProperty("updatedAt")]
        public long UpdatedAt { get; set; }
    }
}
