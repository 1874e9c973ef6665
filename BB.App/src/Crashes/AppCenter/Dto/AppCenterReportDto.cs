/*
 * Request body: one array of logs, sent in a single POST.
 */
namespace BB.App.Crashes.AppCenter.Dto
{
	internal sealed class AppCenterReportDto
	{
		public AppCenterLogDto[] logs;
	}
}
