/*
 * Converts crash-service calls into App Center reports. Each method builds a report DTO through
 * AppCenterDtoFactory and passes it to the injected sender. It returns the sender's task, so the
 * send outcome reaches the caller unchanged.
 */
using System.Threading.Tasks;
using BB.Crashes.Communication;
using BB.Crashes.Metadata;

namespace BB.App.Crashes.AppCenter
{
	internal sealed class AppCenterCrashReporter : ICrashReporter
	{
		private readonly IAppCenterCrashSender _crashSender;

		public AppCenterCrashReporter(IAppCenterCrashSender crashSender) => _crashSender = crashSender;

		public Task ReportSessionStartedAsync(CrashDeviceMetadata device, string sessionId)
		{
			var reportDto = AppCenterDtoFactory.CreateStartSessionReportDto(device, sessionId);
			return _crashSender.SendAsync(reportDto);
		}

		public Task ReportCrashAsync(CrashMetadata crash, byte[] crashLog)
		{
			var reportDto = AppCenterDtoFactory.CreateReportDto(crash, crashLog);
			return _crashSender.SendAsync(reportDto);
		}
	}
}
