/*
 * Declares Facebook login, invites and image sharing, with user details exposed as read-only
 * strings. Login and sharing report back through events, and OnLoggedIn carries a bool result.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IFacebookManager
    {
        void Initialize();
        void Login();
        void Logout();
        void Invite();
        void ShareImage(byte[] image, string title);
        bool IsLoggedIn { get; }
        string UserId { get; }
        string AccessToken { get; }
        string UserName { get; }
        string AvatarLink { get; }
        string Email { get; }
        event EventHandler<EventArgs> OnInitialized;
        event EventHandler<EventArgs<bool>> OnLoggedIn;
        event EventHandler<EventArgs> OnImageShared;
    }
}
