/*
 * Attaches context parameters to every log room target in the default log configuration, in three
 * stages: device and app details at app start, the environment name once dynamic config is
 * available, and user and session details after login. Each stage filters the configured targets
 * down to ILogRoomTarget instances and sets only its own keys, so the stages do not overwrite each
 * other's values and other targets are left untouched.
 */
namespace BB.App.Load
{
    using BB.Device;
    using BB.Features.Communication;
    using BB.Features.Settings;
    using global::DynamicConfig;
    using Monosyne;
    using System.Linq;
    using XLog;

    public class LogRoomConfigurator
    {
        private readonly IDeviceInfo            _deviceInfo;
        private readonly ApplicationSettings    _applicationSettings;
        private readonly Monosyne.Game          _game;
        private readonly IDeviceModelProvider   _deviceModelProvider;

        public LogRoomConfigurator(IDeviceInfo          deviceInfo,
                                   ApplicationSettings  applicationSettings,
                                   Monosyne.Game       game,
                                   IDeviceModelProvider deviceModelProvider)
        {
            _deviceInfo = deviceInfo;
            _applicationSettings = applicationSettings;
            _game = game;
            _deviceModelProvider = deviceModelProvider;
        }

        /// <summary>
        /// Sets the device and build parameters; every value comes from injected services and
        /// BuildInfo, so this needs no login or config state.
        /// </summary>
        public void OnAppInitialized()
        {
            LogManager.Default.Config.Configure(list =>
            {
                foreach (var lrt in list.Select(tc => tc.Target).OfType<ILogRoomTarget>())
                {
                    lrt.SetParameter("os", _deviceInfo.OsName);
                    lrt.SetParameter("os_version", _deviceInfo.OsVersion);
                    lrt.SetParameter("app_version", _deviceInfo.ClientVersion);
                    lrt.SetParameter("app_name", "Bingo Blitz");
                    lrt.SetParameter("device_name", _deviceInfo.AssignedDeviceName);
                    // Joins the platform's manufacturer and the provided model with a single space
                    // into one value, for example "Maker" and "Model1" give "Maker Model1".
                    lrt.SetParameter("device_model", $"{_game.Platform.DeviceInfo.Manufacturer} {_deviceModelProvider.Model}");
                    lrt.SetParameter("branch", BuildInfo.Branch);
                    lrt.SetParameter("uiid", _applicationSettings.InstallationIdentifier);
                }
            });
        }

        public void OnAppConfigInitialized(IDynamicConfig dynamicConfig)
        {
            LogManager.Default.Config.Configure(list =>
            {
                foreach (var lrt in list.Select(tc => tc.Target).OfType<ILogRoomTarget>())
                {
                    // The environment value is read from the "stage_data:name" key of the dynamic
                    // config passed in by the caller.
                    lrt.SetParameter("environment", dynamicConfig.Get<string>("stage_data:name"));
                }
            });
        }

        public void OnUserLoggedIn(GameSession gameSession, AuthenticatedSession authenticatedSession, ServerSession serverSession)
        {
            string platformName;
            // The platform name is worked out once, outside the Configure callback; any platform
            // other than Guest, Facebook or OneConnect is logged as "Unknown".
            switch (authenticatedSession.Platform)
            {
            case Platform.Guest: platformName = "Guest";
                break;
            case Platform.Facebook: platformName = "Facebook";
                break;
            case Platform.OneConnect: platformName = "One Connect";
                break;
            default: platformName = "Unknown";
                break;
            }
            LogManager.Default.Config.Configure(list =>
            {
                foreach (var lrt in list.Select(tc => tc.Target).OfType<ILogRoomTarget>())
                {
                    lrt.SetParameter("user_name", gameSession.UserProfile.UserName);
                    lrt.SetParameter("user_id", gameSession.UserProfile.UserId);
                    lrt.SetParameter("login_type", platformName);
                    lrt.SetParameter("bingo_session_id", serverSession.SessionId);
                }
            });
        }
    }
}
