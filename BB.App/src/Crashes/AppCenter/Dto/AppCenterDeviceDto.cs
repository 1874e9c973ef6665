/*
 * Device and app description shared by every log of a report; timeZoneOffset holds minutes taken
 * from the device metadata.
 */
namespace BB.App.Crashes.AppCenter.Dto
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
		public int timeZoneOffset;
		public string wrapperSdkName;
		public string oemName;
	}
}
