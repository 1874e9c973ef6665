/*
 * Assembles a DeviceInfoDto describing the running device for authentication and token-refresh
 * requests. It draws on the game's display mode, the device info service, server settings, the
 * push-notification provider, network status and the device GUID. The push-notification status is
 * awaited first. All other values are read synchronously, so they reflect the state at the moment
 * the DTO is filled. Each call builds a new DTO.
 */
using System.Threading.Tasks;
using BB.Device;
using BB.Environment;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Utils;
using BB.Networking;
using BB.Notifications;
using Core.Network;
using Monosyne;
using ServerSettings = BB.Networking.IServerSettings;

namespace BB.Features.Communication.Authentication
{
    public class DeviceInfoModelProvider : IDeviceInfoModelProvider
    {
        private readonly Game _game;
        private readonly IDeviceInfo _deviceInfo;
        private readonly ServerSettings _serverSettings;
        private readonly IPushNotificationsTokenProvider _notificationsTokenProvider;
        private readonly INetworkStatusMonitor _networkStatusMonitor;
        private readonly IDeviceGuidProvider _deviceGuidProvider;

        public DeviceInfoModelProvider(
            Game game,
            IDeviceInfo deviceInfo,
            ServerSettings serverSettings,
            IPushNotificationsTokenProvider notificationsTokenProvider,
            INetworkStatusMonitor networkStatusMonitor,
            IDeviceGuidProvider deviceGuidProvider)
        {
            _game = game;
            _deviceInfo = deviceInfo;
            _serverSettings = serverSettings;
            _notificationsTokenProvider = notificationsTokenProvider;
            _networkStatusMonitor = networkStatusMonitor;
            _deviceGuidProvider = deviceGuidProvider;
        }
        
        public async Task<DeviceInfoDto> CreateDeviceInfoModelAsync()
        {
            // Captured before the await, so the display values come from before the
            // notification-status call.
            var displayMode = _game.GameView.CurrentDisplayMode;
            var notificationsStatus = await _notificationsTokenProvider.GetNotificationsStatusAsync();

            var deviceInfoDto = new DeviceInfoDto
            {
                isNewClient = 1,
                os = _deviceInfo.LegacyOsName,
                os_name = _deviceInfo.OsName,
                os_version = _deviceInfo.OsVersion,
                versionRelease = _deviceInfo.OsVersion,
                udid = _deviceInfo.DeviceUniqueIdentifier,
                guid = _deviceGuidProvider.GetGuid(),
                notificationsToken = _notificationsTokenProvider.Token,
                areNotificationsEnabled = (int)notificationsStatus
            };

            var networkStatus = _networkStatusMonitor.Status;
            // The connection kind goes out as its enum member name.
            deviceInfoDto.telephonyNetworkType = networkStatus.Connection.ToString();
            deviceInfoDto.telephonyNetworkOperator = _deviceInfo.Carrier;
            deviceInfoDto.type = _deviceInfo.ClientDeviceType;
            deviceInfoDto.platform = _deviceInfo.ServerPlatformName;
            // playerVersion comes from the GetClientVersionForServer method and appVersion from
            // the ClientVersionForServer property. They are two separate reads of server settings.
            deviceInfoDto.playerVersion = _serverSettings.GetClientVersionForServer();
            deviceInfoDto.appVersion = _serverSettings.ClientVersionForServer;
            deviceInfoDto.clientContainerType = _deviceInfo.ApplicationType;
            deviceInfoDto.cpuArchitecture = _deviceInfo.SystemArchitecture;
            // Divides by 1024 twice with integer division, which truncates. For example, 3,000,000
            // becomes 2. Any value below 1,048,576 becomes 0.
            deviceInfoDto.storageAvailable = _deviceInfo.AvailableFreeSpace / 1024L / 1024L;

            deviceInfoDto.displayWidth = displayMode.Width;
            deviceInfoDto.displayHeight = displayMode.Height;
            // The float cast forces real division. 1920 by 1080 gives about 1.778 instead of 1. A
            // zero height yields infinity or NaN rather than an exception.
            deviceInfoDto.aspectRatio = displayMode.Width / (float)displayMode.Height;

            // A phone layout is sent as 1 and every other layout as 3.
            deviceInfoDto.displayLayout = _deviceInfo.ScreenLayoutType == ScreenLayoutType.Phone ? 1 : 3;
            // DPI is always sent as -1.
            deviceInfoDto.displayDpi = -1;

            return deviceInfoDto;
        }
    }
}
