// Stand-in for the campaign metrics library (CampaignMetrics): the metrics the game logs go to the
// analytics client it is given, with the device and game the providers describe; nothing is sent
// anywhere else.
using System.Threading.Tasks;
using CampaignMetrics.Models;
using CampaignMetrics.Providers;
using Telrania.Firebase.Analytics;

namespace CampaignMetrics
{
    public interface ICampaignMetrics
    {
        Task LogLevelUpAsync(LevelUp levelUp);
    }

    public class CampaignMetrics : ICampaignMetrics
    {
        private readonly IFirebaseAnalyticsClient _analyticsClient;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IGameInfoProvider _gameInfoProvider;

        public CampaignMetrics(IFirebaseAnalyticsClient analyticsClient, IDeviceInfoProvider deviceInfoProvider, IGameInfoProvider gameInfoProvider)
        {
            _analyticsClient = analyticsClient;
            _deviceInfoProvider = deviceInfoProvider;
            _gameInfoProvider = gameInfoProvider;
        }

        public async Task LogLevelUpAsync(LevelUp levelUp)
        {
            var time = await _gameInfoProvider.GetCurrentTimeAsync();
            var bundle = new EventParameterBundle
            {
                ["level"] = levelUp.Level,
                ["user_id"] = _gameInfoProvider.GetUserId(),
                ["session_id"] = _gameInfoProvider.GetSessionId(),
                ["client_version"] = _gameInfoProvider.GetGameClientVersion(),
                ["device"] = _deviceInfoProvider.GetName(),
                ["os"] = _deviceInfoProvider.GetOsName() + " " + _deviceInfoProvider.GetOsVersion(),
                ["time"] = time.ToString("o"),
            };
            _analyticsClient.LogEvent("level_up", bundle);
        }
    }
}

namespace CampaignMetrics.Models
{
    public class LevelUp
    {
        public int Level { get; set; }
    }
}

namespace CampaignMetrics.Providers
{
    public interface IDeviceInfoProvider
    {
        string GetName();

        string GetOsName();

        string GetOsVersion();
    }

    public interface IGameInfoProvider
    {
        string GetUserId();

        string GetSessionId();

        string GetGameClientVersion();

        Task<System.DateTime> GetCurrentTimeAsync();
    }
}
