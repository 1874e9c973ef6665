using BB.Device;
using BB.Utils;

namespace BB.Features.UserService
{
    public abstract class ClientInfoBase
    {
        protected ClientInfoBase(IDeviceInfo deviceInfo) 
        {
            _deviceInfo = deviceInfo; 
        }
        public string ClientVersion => _deviceInfo.ClientVersion;
        public string ClientLanguage => "en";
        /// <summary>
        /// Uses the current offset, so daylight saving is counted in the zone string.
        /// </summary>
        public string TimeZone => "UTC" + TimeFormatter.ToSignedHoursAndMinutesString(System.TimeZoneInfo.Local.GetUtcOffset(System.DateTime.Now));

        private readonly IDeviceInfo _deviceInfo;
    }
}
