/*
 * Wraps a sender and resends the same DTO until it succeeds or the attempts run out, logging a
 * warning after each failure.
 */
using System.Threading.Tasks;
using BB.App.Crashes.AppCenter.Dto;
using BB.Crashes;
using BB.Logging;

namespace BB.App.Crashes.AppCenter
{
	internal sealed class RetryingAppCenterCrashSenderDecorator : IAppCenterCrashSender
	{
		private readonly int _retryCount;
		private readonly IAppCenterCrashSender _appCenterCrashSender;

		private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(RetryingAppCenterCrashSenderDecorator), LogCategory.Core);

		public RetryingAppCenterCrashSenderDecorator(IAppCenterCrashSender appCenterCrashSender, int retryCount)
		{
			_appCenterCrashSender = appCenterCrashSender;
			_retryCount = retryCount;
		}

		public async Task SendAsync(AppCenterReportDto dto)
		{
			// One first try plus the retries: a retry count of 2 gives three attempts, and the
			// third failure is rethrown to the caller.
			int attemptsLeft = _retryCount + 1;
			bool sent = false;
			while (!sent)
			{
				// Only CrashReportingException leads to a retry; any other exception leaves the
				// loop at once.
				try
				{
					await _appCenterCrashSender.SendAsync(dto).ConfigureAwait(false);
					sent = true;
				}
				catch (CrashReportingException e)
				{
					attemptsLeft--;

					Log.Warn($"Failed to send a crash report, {attemptsLeft} attempts left.", e);

					if (attemptsLeft == 0)
					{
						throw;
					}
				}
			}
		}
	}
}
