/*
 * Checks for an application update and downloads it ahead of time, recording in
 * ApplicationSettings.HasPendingUpdate that one is ready. The flow gets an access token, checks
 * for an update, preloads it if one is available, and only then sets the flag; when no update is
 * available, a leftover flag is cleared. UpdateApplicationCommand reads the same flag to decide
 * whether to install. A user cancel is only logged and other update exceptions are reported, while
 * any other exception type reaches the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ApplicationUpdate.Exceptions;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Settings;
using Core;
using XLog;

namespace BB.Features.ApplicationUpdate.Commands
{
    public class PreloadApplicationUpdateCommand : IPreloadApplicationUpdateCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PreloadApplicationUpdateCommand));

        private readonly IGetApplicationUpdateAccessTokenCommand _updateAccessTokenCommand;
        private readonly IApplicationUpdateService _applicationUpdateService;
        private readonly ApplicationSettings _applicationSettings;
        private readonly IErrorHandler _errorHandler;

        public PreloadApplicationUpdateCommand(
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

        /// <summary>
        /// Reads and writes the persisted setting directly, so UpdateApplicationCommand sees any
        /// change.
        /// </summary>
        private bool HasPendingUpdate
        {
            get => _applicationSettings.HasPendingUpdate.Value;
            set => _applicationSettings.HasPendingUpdate.Value = value;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            var getTokenResult = await _updateAccessTokenCommand.GetTokenAsync(viewContext, token);
            // Either a cancelled token request or a cancelled token stops the command before any
            // update check.
            if (getTokenResult.IsCancelled || token.IsCancellationRequested)
            {
                return;
            }

            var accessToken = getTokenResult.Result;
            ApplicationUpdateInfo appUpdateInfo = null;
            
            try
            {
                appUpdateInfo = await _applicationUpdateService.CheckApplicationUpdateAsync(accessToken, token);
                
                // Cancellation is checked after each await, so a cancelled token changes no flag.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                
                if (appUpdateInfo.UpdateAvailable)
                {
                    Log.Info($"Application update is available. Start preloading application update of version {appUpdateInfo.AvailableVersionName}.");
                    
                    await _applicationUpdateService.PreloadUpdateAsync(accessToken, token);
                    
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Set only after PreloadUpdateAsync returned without throwing and without
                    // cancellation, so a failed or cancelled preload leaves the flag unchanged.
                    HasPendingUpdate = true;

                    Log.Info("Application update is preloaded successfully.");
                }
                else if (HasPendingUpdate)
                {
                    // The check found no update while the flag is set, so the flagged update is
                    // taken as installed and the flag is cleared.
                    HasPendingUpdate = false;
                    Log.Info("Application update has been already installed in the previous session. No new updates are available.");
                }
            }
            catch (ApplicationUpdateUserCanceledException)
            {
                Log.Info("Application update preloading is cancelled by the user.");
            }
            catch (ApplicationUpdateException exception)
            {
                // appUpdateInfo is still null when the check itself threw, so the version reads
                // "unknown".
                var updateVersionStr = appUpdateInfo?.AvailableVersionName ?? "unknown";
                ReportableError reportableError = new ReportableError(Errors.ApplicationUpdatePreloadingFailedError,
                    $"Preloading of application update to version '{updateVersionStr}' failed. The application will not be updated.",
                    exception);
                _errorHandler.Handle(reportableError);
            }
        }
    }
}
