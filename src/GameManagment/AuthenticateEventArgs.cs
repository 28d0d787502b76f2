/*
 * Carries the result of an authentication attempt: a success flag, a profile id and a last-login
 * value as a long, all set once through the constructor.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public class AuthenticateEventArgs : EventArgs
    {
        public AuthenticateEventArgs(bool isSuccessed, string profileId, long lastLogin)
        {
            IsSuccessed = isSuccessed;
            ProfileId = profileId;
            LastLogin = lastLogin;
        }

        public bool IsSuccessed { get; private set; }

        public string ProfileId { get; private set; }

        public long LastLogin { get; private set; }
    }
}
