/*
 * Fields common to every log; type tells crash, attachment and session logs apart.
 */
namespace BB.Crashes.AppCenter.Dto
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
