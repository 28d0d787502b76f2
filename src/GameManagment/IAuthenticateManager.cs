/*
 * Declares authentication whose results come only through events, because Initialize, Authenticate
 * and ReAuthenticate return nothing. IsAuthenticated gives the current state.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IAuthenticateManager
    {
        void Initialize();
        void Authenticate();
        void ReAuthenticate();
        bool IsAuthenticated { get; }
        event EventHandler<EventArgs> OnInitialized;
        event EventHandler<AuthenticateEventArgs> OnAuthenticate;
        event EventHandler<ObsoleteGameVersionEventArgs> OnObsoleteGameVersion;
        event EventHandler<EventArgs> OnDisabledGame;
        event EventHandler<EventArgs> OnConnectionError;
    }
}
