/*
 * Collects device, settings and account data into one shared ambient context and sends lifecycle
 * events through the event stream. AppInitialized fills the per-process context once, storing
 * functions for values that change, such as time, network and memory, so each event reads them
 * fresh. AuthenticationCompleted and LoggedOut later update or clear account fields in that same
 * context. AppConfigured records the dynamic config commit and sends a DEVICE_INFO event built
 * from platform info, with width and height reordered by CorrectDimensions. MapOpen and the login
 * methods send events, and MapOpen keeps a flag so TIME_TO_LOBBY is sent on the first map open
 * only.
 */
using BB.Device;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication;
using BB.Features.Monitoring;
using BB.Features.Network;
using BB.Features.Settings;
using BB.Features.Utils;
using EventStream;
using DynamicConfig;
using Core.Network;
using Monosyne;
using Monosyne.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BB.App.Load;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.App.EventStreaming
{
    /// <summary>
    /// Fills the ambient context sent with every event and sends lifecycle and device events.
    /// </summary>
    public class InstrumentationFacade : IInstrumentationFacade
    {
        /// <summary>
        /// The width and height keys are looked up in the platform info dictionary for reordering;
        /// the DPI and layout keys name extra fields added to DEVICE_INFO.
        /// </summary>
        private const string DeviceInfoWidthKey = "Res:Width";
        private const string DeviceInfoHeightKey = "Res:Height";
        private const string DeviceInfoXDpiKey = "Disp:XDpi";
        private const string DeviceInfoYDpiKey = "Disp:YDpi";
        private const string DeviceInfoLayoutType = "ScreenLayout";

        private readonly INetworkStatusMonitor _networkStatusMonitor;
        private readonly INetworkConnectionTypeProvider _networkConnectionTypeProvider;
        private readonly Game _game;
        private readonly ISubOsNameProvider _subOsNameProvider;
        /// <summary>
        /// Receives the game, authenticated and server sessions in LoggedIn.
        /// </summary>
        private readonly LogRoomConfigurator _logRoomConfigurator;

        private readonly MonitoringEventAggregator _monitoringEventAggregator;
        private readonly IDeviceModelProvider _deviceModelProvider;
        private readonly ApplicationSettings _applicationSettings;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IEventStream _eventStream;
        private readonly AmbientContext _ambientContext;

        /// <summary>
        /// Set after the first TIME_TO_LOBBY and never reset, so a logout followed by another map
        /// open does not send it again.
        /// </summary>
        private bool _isTimeToLobbySent;

        public InstrumentationFacade(INetworkStatusMonitor networkStatusMonitor,
                                     INetworkConnectionTypeProvider networkConnectionTypeProvider,
                                     ApplicationSettings applicationSettings,
                                     IDeviceInfo deviceInfo,
                                     IEventStream eventStream,
                                     LogRoomConfigurator logRoomConfigurator,
                                     AmbientContext ambientContext,
                                     Game game,
                                     ISubOsNameProvider subOsNameProvider,
                                     MonitoringEventAggregator monitoringEventAggregator,
                                     IDeviceModelProvider deviceModelProvider)
        {
            _networkStatusMonitor = networkStatusMonitor;
            _networkConnectionTypeProvider = networkConnectionTypeProvider;
            _game = game;
            _subOsNameProvider = subOsNameProvider;
            _monitoringEventAggregator = monitoringEventAggregator;
            _deviceModelProvider = deviceModelProvider;
            _applicationSettings = applicationSettings;

            _deviceInfo = deviceInfo;
            _eventStream = eventStream;
            _logRoomConfigurator = logRoomConfigurator;
            _ambientContext = ambientContext;
        }
        /// <summary>
        /// Puts the larger side in width, e.g. 1080x1920 becomes 1920x1080; unparsable values are
        /// left alone.
        /// </summary>
        private static Dictionary<string, string> CorrectDimensions(Dictionary<string, string> info)
        {
            // The conditions short-circuit, so the swap happens only when both keys exist, both
            // values parse as integers and width is smaller; for example Width "720" and Height
            // "1280" become "1280" and "720". Equal sides, a missing key or a non-numeric value
            // leave the dictionary unchanged.
            if (info.TryGetValue(DeviceInfoWidthKey, out var strWidth)
                && int.TryParse(strWidth, out var width)
                && info.TryGetValue(DeviceInfoHeightKey, out var strHeight)
                && int.TryParse(strHeight, out var height)
                && width < height)
            {
                // The original strings are swapped, not the parsed integers, so their text stays
                // exactly as the platform reported it.
                info[DeviceInfoWidthKey] = strHeight;
                info[DeviceInfoHeightKey] = strWidth;
            }

            // The caller's dictionary is changed in place and returned, not copied.
            return info;
        }

        public void MapOpen()
        {
            // TIME_TO_LOBBY goes out only once per facade instance; MAP_OPEN goes out on every
            // call.
            if (!_isTimeToLobbySent)
            {
                // Carries seconds since app start as a float and the stored launch count.
                _eventStream.SendAsync(GeneratedEvents.TIME_TO_LOBBY((float) Time.SinceAppStart.TotalSeconds, _applicationSettings.LaunchCount.Value));
                _isTimeToLobbySent = true;
            }
            // Local monitoring listeners are notified before the stream event is sent.
            _monitoringEventAggregator.EventFired.Raise("MAP_OPEN");
            // Sent immediately rather than queued.
            _eventStream.SendImmediatelyAsync(GeneratedEvents.MAP_OPEN((float)Time.SinceAppStart.TotalSeconds));
        }

        /// <summary>
        /// Takes the session, user, login mode and XP from the account for later events.
        /// </summary>
        public void AuthenticationCompleted(AccountDto account)
        {
            // A null game part throws on the first setter, before any context field changes; a
            // null platform or oAuth part throws partway, after the session id (and for oAuth, the
            // sid and user id) is already set.
            var gameData = account.game;
            _ambientContext.SetSessionId(gameData.dwSessionId);
            _ambientContext.SetSid(account.platform.sessionId);
            // The numeric user id is stored as a string, the same form AppInitialized writes from
            // the stored last user id.
            _ambientContext.SetUserId(gameData.user_id.ToString());
            _ambientContext.SetLoginMode(ParseLoginMode(account.oAuth.type));
            _ambientContext.SetXp(gameData.xp);
        }

        public void LoggedIn(GameSession gameSession, AuthenticatedSession authenticatedSession, ServerSession serverSession)
        {
            _eventStream.SendAsync(GeneratedEvents.LOGGED_IN());
            // The LOGGED_IN event is queued before the log room configurator receives the
            // sessions.
            _logRoomConfigurator.OnUserLoggedIn(gameSession, authenticatedSession, serverSession);
        }

        public void LoggedOut()
        {
            _eventStream.SendAsync(GeneratedEvents.LOGGED_OUT());
            // Only the session id is cleared; user id and the rest remain.
            _ambientContext.ClearSessionId();
        }

        /// <summary>
        /// Sets the per-process context; must run before any events are sent so they carry it.
        /// </summary>
        public void AppInitialized()
        {
           // The stored user id may be null before the first login; AuthenticationCompleted
           // replaces it.
           _ambientContext.SetUserId((string)_applicationSettings.LastUserId);
            // These device values are read once here and stay fixed in the context for the rest of
            // the process.
            _ambientContext.SetAppVersion(_deviceInfo.ClientVersion);
            _ambientContext.SetOsName(_deviceInfo.OsName);
            _ambientContext.SetOsVersion(_deviceInfo.OsVersion);
            _ambientContext.SetPlatformType(_deviceInfo.ServerPlatformName);
            _ambientContext.SetDeviceName($"{_game.Platform.DeviceInfo.Manufacturer} {_deviceModelProvider.Model}");
            _ambientContext.SetUiid(_applicationSettings.InstallationIdentifier);
            _ambientContext.SetFreeDiskSpaceBytes(_deviceInfo.AvailableFreeSpace);
            // Functions are evaluated when each event is built, so values like time and network
            // stay current.
            _ambientContext.SetTimestampFunc(() => DateTime.UtcNow.ToUnixMillisecondsTime());
            // Converted to Unix milliseconds on each event, so it follows the server clock rather
            // than the device clock.
            _ambientContext.SetServerTimestampFunc(() => ((DateTime)ServerTime.Now).ToUnixMillisecondsTime());
            // The offset is taken for the current local time on each call, so a daylight-saving
            // change shows up in later events.
            _ambientContext.SetTimezoneFunc(() => $"(UTC{TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).ToSignedHoursAndMinutesString()}) {TimeZoneInfo.Local.Id}");
            // Each built event gets a fresh message id.
            _ambientContext.SetMsgIdFunc(() => Guid.NewGuid().ToString());
            // One launch funnel id for this process.
            _ambientContext.SetLaunchFunnel(Guid.NewGuid().ToString());
            // Read at event time, so events follow the auth session index as it changes.
            _ambientContext.SetSessionIndexFunc(() => LaunchSession.AuthSessionIndex);
            // 1 when the game instance index is above 1, else 0.
            _ambientContext.SetIsWarmLaunch(LaunchSession.GameInstanceIndex > 1 ? 1 : 0);
            // The launch count setting is cast to int once at initialization.
            _ambientContext.SetLaunchIndex((int) _applicationSettings.LaunchCount);
            _ambientContext.SetFirstVersionStart(_applicationSettings.IsFirstVersionLaunch ? "first" : "not-first");
            _ambientContext.SetPlatformSubType(".NET");
            // The same stored seed value is also assigned to UserSeed below.
            _ambientContext.SetSeed(_applicationSettings.UserSeed.Value);
            _ambientContext.SetNetworkTypeFunc(() =>
            {
                var networkStatus = _networkStatusMonitor.Status;
                return networkStatus.Connection.ToString();
            });
            _ambientContext.SetNetworkConnectionTypeFunc(() =>
            {
                return _networkConnectionTypeProvider.GetNetworkType();
            });
            _ambientContext.SetNetworkOperator(_deviceInfo.Carrier);
            // Set to a fixed label here; nothing in this class changes it afterwards.
            _ambientContext.SetStaticDataSource("pending-update");
            // Both the seed sent with events and the UserSeed property read by sampling in
            // EventStreamTextErrorTarget.
            _ambientContext.UserSeed = _applicationSettings.UserSeed.Value;
            // Memory usage is a function read per event, while total memory is captured once.
            _ambientContext.SetMemoryUsageFunc(() => (float)_deviceInfo.MemoryUsageMb());
            _ambientContext.SetTotalMemory((float)_deviceInfo.TotalMemoryMb());
            _ambientContext.SetSubOsName(_subOsNameProvider.SubOsName);
       }

        public void AppConfigured(IDynamicConfig config)
        {
            // The config commit is sent only when the config provides one.
            if (config.TryGet<string>("commit", out var cfgCommit))
            {
                // Without a commit key the context keeps whatever commit value it already had.
                _ambientContext.SetDynamicConfigCommit(cfgCommit);
            }

            // Platform info entries are added first and the named fields after, with dictionary
            // values boxed as object; the layout enum is sent as its int value.
            _eventStream.SendAsync(
                    GeneratedEvents.DEVICE_INFO()
                                .With(CorrectDimensions(new InfoAggregator(_game.Platform).Info).Select(kv => new KeyValuePair<string, object>(kv.Key, kv.Value)))
                                .With("Env:Model", _deviceModelProvider.Model)
                                .With("Env:SystemArchitecture", _deviceInfo.SystemArchitecture)
                                .With(DeviceInfoXDpiKey, _deviceInfo.DisplayXDpi)
                                .With(DeviceInfoYDpiKey, _deviceInfo.DisplayYDpi)
                                .With(DeviceInfoLayoutType, (int)_deviceInfo.ScreenLayoutType)
            );
        }

        /// <summary>
        /// Compiled away, including calls, unless DEV_BUILD is defined.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private void InstrumentBuildLaunched()
        {
            // Sends the build number, branch and configuration from BuildInfo.
            _eventStream.SendAsync(GeneratedEvents.BUILD_LAUNCHED(BuildInfo.BuildNumber, BuildInfo.Branch, BuildInfo.Configuration));
        }

        private static string ParseLoginMode(OAuthType oAuthType)
        {
            // Turns the OAuth type into the login mode name stored in the ambient context.
            switch (oAuthType)
            {
                case OAuthType.Facebook:
                // Both Facebook variants are reported under one name.
                case OAuthType.Facebook2:
                    return "Facebook";
                case OAuthType.OneconnectGuest:
                    return "OneConnect";
                case OAuthType.Apple:
                    return "Apple";
                case OAuthType.Guest:
                    return "Guest";
                // Any OAuth type not listed above is reported as "Undefined".
                default:
                    return "Undefined";
            }
        }
    }
}
