/*
 * Shared log fields, used as is for startSession logs and as the base for crash and attachment
 * logs.
 */
namespace BB.App.Crashes.AppCenter.Dto
{
	internal class AppCenterLogDto
	{
		public string id;
		public string sid;
		public string type;
		public string timestamp;
		public AppCenterDeviceDto device;
	}
}
