/*
 * Supplies campaign metrics with the server session's user and session ids, the client version,
 * and the server time. Each value is read at call time.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Device;
using CampaignMetrics.Providers;

namespace BB.Features.Analytics.Campaign
{
    class GameInfoProvider : IGameInfoProvider
    {
        private readonly ServerSession _serverSession;
        private readonly IDeviceInfo _deviceInfo;

        public GameInfoProvider(ServerSession serverSession, IDeviceInfo deviceInfo)
        {
            _serverSession = serverSession;
            _deviceInfo = deviceInfo;
        }

        public string GetUserId()
        {
            return _serverSession.UserId.ToString();
        }

        public string GetSessionId()
        {
            return _serverSession.SessionId;
        }

        public string GetGameClientVersion()
        {
            return _deviceInfo.ClientVersion;
        }

        public Task<DateTime> GetCurrentTimeAsync()
        {
            // Wraps the synchronous ServerTime.Now in a task that has already completed.
            return Task.FromResult(ServerTime.Now);
        }
    }
}
