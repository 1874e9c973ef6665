/*
 * Report wrapper; in crash reports the crash log comes first.
 */
namespace BB.Crashes.AppCenter.Dto
{
    internal sealed class AppCenterReportDto
    {
        public AppCenterLogDto[] logs;
    }
}
