/*
 * Holds a friend's Facebook display name, picture link and external id as plain strings, nested
 * under ExternalFriendData.Facebook.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class FacebookExternalFriendData
    {
        public FacebookExternalFriendData()
        {
        }

        [FullSerializer.fsProperty("pictureUrl")]
        public string PictureUrl { get; set; }

        [FullSerializer.fsProperty("name")]
        public string Name { get; set; }

        [FullSerializer.fsProperty("externalId")]
        public string ExternalId { get; set; }
    }
}
