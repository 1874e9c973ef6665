/*
 * Device and client description made of flat strings and numbers, with no nested types or logic.
 * Field names mix snake_case (os_name, os_version) and camelCase (appVersion, versionSDK), and
 * each is sent under its own spelling.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class DeviceInfoDto
    {
        public string type;

        public string platform;

        public string os;

        public string os_name;

        public string os_version;

        public string appVersion;

        public string udid;

        public string guid;

        public string idfa;

        public string idfaTrackingStatus;

        public string notificationsToken;

        /// <summary>
        /// An int rather than a bool, like isNewClient, so the JSON carries a number here.
        /// </summary>
        public int areNotificationsEnabled;

        public string macAddress;

        public string vendorId;

        public string manufacturer;

        public string model;

        public string versionRelease;

        public int versionSDK;

        public string androidId;

        /// <summary>
        /// A long, so values above int.MaxValue fit.
        /// </summary>
        public long storageAvailable;

        public string telephonyNetworkOperator;

        public string telephonyNetworkType;

        public int facebookYear;

        public int playerVersion;

        public int isNewClient;

        public string clientContainerType;

        public string cpuArchitecture;

        public int displayLayout;

        /// <summary>
        /// The display size and ratio fields are floats while the pixel and dpi fields are ints.
        /// </summary>
        public float displayWidthInches;

        public float displayHeightInches;

        public float displayDiagonal;

        public float aspectRatio;

        public int displayDpi;

        public int displayHeight;

        public int displayWidth;
    }
}
