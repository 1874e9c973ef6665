/*
 * Outermost sender layer: it awaits the wrapped sender and logs any failure instead of rethrowing,
 * so a failed send never raises to its caller. Response failures are logged with duration, numeric
 * status code and body. Transport failures are logged with duration, and anything else is logged
 * generically.
 */
using System.Threading.Tasks;
using BB.App.Crashes.AppCenter.Dto;
using BB.Crashes.Communication;
using BB.Logging;

namespace BB.App.Crashes.AppCenter
{
	internal sealed class ErrorHandlingAppCenterCrashSenderDecorator : IAppCenterCrashSender
	{
		private readonly IAppCenterCrashSender _appCenterCrashSender;

		private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(ErrorHandlingAppCenterCrashSenderDecorator), LogCategory.Core);

		public ErrorHandlingAppCenterCrashSenderDecorator(IAppCenterCrashSender appCenterCrashSender) => _appCenterCrashSender = appCenterCrashSender;

		public async Task SendAsync(AppCenterReportDto dto)
		{
			try
			{
				await _appCenterCrashSender.SendAsync(dto).ConfigureAwait(false);
			}
			catch (CrashReporterResponseException e)
			{
				// Casting StatusCode to int logs the number, for example 503, rather than the enum
				// name.
				Log.Error(
					$"{e.Message}. Request duration: {e.RequestDuration.TotalSeconds} s, Status code: {(int)e.StatusCode}, Body: {e.Response}",
					e
				);
			}
			catch (CrashReporterHttpException e)
			{
				Log.Error($"{e.Message}. Request duration: {e.RequestDuration.TotalSeconds} s", e);
			}
			catch (System.Exception e)
			{
				Log.Error("Crash sending failed", e);
			}
		}
	}
}
