/*
 * Wraps a friend's external-network details; only a Facebook entry is defined, and its key is
 * "Facebook" with a capital F.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class ExternalFriendData
    {
        public ExternalFriendData()
        {
        }

        [FullSerializer.fsProperty("Facebook")]
        public FacebookExternalFriendData Facebook { get; set; }
    }
}
