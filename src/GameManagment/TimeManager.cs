using System;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Server time is the server's clock from the last authentication moved on by the time that
    /// has passed on the device since then; before any authentication it is the device's UTC time.
    /// </summary>
    public class TimeManager : ITimeManager
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private TimeSpan _serverOffset = TimeSpan.Zero;

        public TimeManager(IServerManager serverManager)
        {
            serverManager.OnAuthenticate += ServerManager_OnAuthenticate;
        }

        public DateTime GetServerTime()
        {
            return DateTime.UtcNow + _serverOffset;
        }

        public DateTime GetLocalTime()
        {
            return DateTime.Now;
        }

        private void ServerManager_OnAuthenticate(object sender, ServerResponse<AuthenticateResponse> e)
        {
            // server_time is milliseconds since the Unix epoch.
            if (e.IsSuccess && e.Data != null && e.Data.ServerTime > 0)
            {
                _serverOffset = Epoch.AddMilliseconds(e.Data.ServerTime) - DateTime.UtcNow;
            }
        }
    }
}
