/*
 * Device and app description; one instance is shared by every log of a report.
 */
namespace BB.Crashes.AppCenter.Dto
{
    internal sealed class AppCenterDeviceDto
    {
        public string appVersion;

        public string appBuild;

        public string sdkName;

        public string sdkVersion;

        public string osName;

        public string osVersion;

        public string model;

        public string locale;

        /// <summary>
        /// Offset in minutes, taken from TimeZoneOffsetMinutes.
        /// </summary>
        public int timeZoneOffset;

        public string wrapperSdkName;

        public string oemName;
    }
}
