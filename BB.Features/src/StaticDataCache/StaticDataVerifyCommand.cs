/*
 * Compares the in-memory static-data version with the version from the server session. A mismatch
 * is reported through the silent error handler under code 109002, with both versions in the
 * message.
 */
using BB.Features.Communication;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.ErrorHandling;
using BB.Features.Settings;
using BB.Utils;

namespace BB.Features.StaticDataCache
{
	public class StaticDataVerifyCommand : IStaticDataVerifyCommand
	{
		private const int OutdatedDataErrorCode = 109002;

		private readonly ServerSession _serverSession;
		private readonly IStaticDataVersionRepository _repository;
		private readonly ISilentErrorHandler _errorHandler;

		public StaticDataVerifyCommand(
			ServerSession serverSession,
			IStaticDataVersionRepository repository,
			ISilentErrorHandler errorHandler)
		{
			_serverSession = serverSession;
			_repository = repository;
			_errorHandler = errorHandler;
		}

		public void Execute()
		{
			var localVersion = _repository.Version;
			var remoteVersion = _serverSession.StaticDataVersion;
			// With no local version there is nothing to compare, so nothing is reported. A set
			// local version against a null remote version counts as a mismatch.
			if (!localVersion.IsNullOrEmpty() && !localVersion.Equals(remoteVersion))
			{
				_errorHandler.Handle(new ReportableError(OutdatedDataErrorCode, $"local:{localVersion}, remote: {remoteVersion}", null));
			}
		}
	}
}
