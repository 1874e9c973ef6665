/*
 * Installs a preloaded application update when HasPendingUpdate is set, after getting an access
 * token. Nothing here clears the flag; PreloadApplicationUpdateCommand clears it when a later
 * check finds no update. A user cancel is logged, other update exceptions are reported, and any
 * other exception reaches the caller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ApplicationUpdate.Exceptions;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Settings;
using XLog;

namespace BB.Features.ApplicationUpdate.Commands
{
    public class UpdateApplicationCommand : IUpdateApplicationCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(UpdateApplicationCommand));

        private readonly IGetApplicationUpdateAccessTokenCommand _updateAccessTokenCommand;
        private readonly IApplicationUpdateService _applicationUpdateService;
        private readonly ApplicationSettings _applicationSettings;
        private readonly IErrorHandler _errorHandler;

        public UpdateApplicationCommand(
            IGetApplicationUpdateAccessTokenCommand updateAccessTokenCommand,
            IApplicationUpdateService applicationUpdateService,
            ApplicationSettings applicationSettings,
            IErrorHandler errorHandler)
        {
            _updateAccessTokenCommand = updateAccessTokenCommand;
            _applicationUpdateService = applicationUpdateService;
            _applicationSettings = applicationSettings;
            _errorHandler = errorHandler;
        }

        private bool HasPendingUpdate => _applicationSettings.HasPendingUpdate.Value;

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // Without a pending flag no token is requested, so the token command runs only when
            // there is something to install.
            if (!HasPendingUpdate)
            {
                return;
            }
            
            var getTokenResult = await _updateAccessTokenCommand.GetTokenAsync(viewContext, token);
            // A cancelled token request or a cancelled token ends the command before the update
            // starts.
            if (getTokenResult.IsCancelled || token.IsCancellationRequested)
            {
                return;
            }

            var accessToken = getTokenResult.Result;
            
            try
            {
                Log.Info("Performing application update in silent mode. App will be killed during installing new version.");
                
                // The flag is not reset before or after this call, so a failed or cancelled
                // install leaves it set for the next run.
                await _applicationUpdateService.PerformUpdateAsync(accessToken, false, token);
            }
            catch (ApplicationUpdateUserCanceledException)
            {
                Log.Info("Application update is cancelled by the user.");
            }
            catch (ApplicationUpdateException exception)
            {
                ReportableError reportableError = new ReportableError(Errors.ApplicationUpdateFailedError,
                    "Application update failed.", exception);
                _errorHandler.Handle(reportableError);
            }
        }
    }
}
