/*
 * Declares one call that returns the friend list as FriendData items.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IFriendManager
    {
        List<FriendData> GetFriends();
    }
}
