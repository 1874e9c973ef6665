/*
 * Supplies the game's server addresses. The configuration address is a stored setting, created
 * with a default when it is first read, while the event streaming address is fixed in code.
 */
using BB.Features.Settings;

namespace BB.App
{
    public class GameServerUrlsProvider
    {
        private readonly SettingProperty<string> _prodConfigUrlSetting;

        /// <summary>
        /// The configuration's address is a stored setting, as the event stream's address is
        /// ("EventStreamServiceUrl"), so a host can point the game at another server, e.g. the
        /// server stand-in on this machine; the value below is only its default.
        /// </summary>
        public GameServerUrlsProvider(ApplicationSetttingsProvider settingsProvider)
        {
            _prodConfigUrlSetting = settingsProvider.GetOrCreateProperty("ProdConfigUrl", "https://cdn.gameconfig.example/mobile_assets/Prod.yml");
        }

        /// <summary>
        /// Read from the setting on every access rather than kept here.
        /// </summary>
        public string ProdConfigUrl => _prodConfigUrlSetting.Value;

        /// <summary>
        /// Fixed in code, unlike the configuration address, so no stored setting changes it.
        /// </summary>
        public string EventStreamingServiceUrl => "https://api.gameevents.example/client-event-stream/non-authenticated/events";
    }
}
