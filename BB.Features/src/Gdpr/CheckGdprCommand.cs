/*
 * Runs the GDPR consent check. It returns early when settings say GDPR is disabled or the check
 * already ran. Otherwise it asks the GDPR service whether consent is required and, if so, opens
 * the consent popup and marks the check as performed. If the service result is not completed, it
 * only logs a warning. A "not required" answer leaves the flag unset, so the check runs again on
 * the next call.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;
using XLog;

namespace BB.Features.Gdpr
{
    public class CheckGdprCommand : ICheckGdprCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("CheckGdprCommand");
        private readonly IGdprSettings _settings;
        private readonly IGdprService _gdprService;
        private readonly IOpenGdprConsentCommand _openGdprPopupCommand;

        public CheckGdprCommand(IGdprSettings settings, IGdprService gdprService, IOpenGdprConsentCommand openGdprPopupCommand)
        {
            _settings = settings;
            _gdprService = gdprService;
            _openGdprPopupCommand = openGdprPopupCommand;
        }

        /// <summary>
        /// Fire-and-forget entry point. Being async void, it gives the caller nothing to await, and
        /// an exception from ExecuteAsync is raised on the synchronization context instead of being
        /// returned.
        /// </summary>
        public async void Execute(IViewContext viewContext, CancellationToken cancellationToken)
        {
            await ExecuteAsync(viewContext, cancellationToken);
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {

            Log.Info($"GDPR is {(_settings.Enabled ? "enabled" : "disabled")}.");
            Log.Info($"GDPR check was {(_settings.CheckWasPerformed ? "already " : "not ")} performed.");

            if (!_settings.Enabled || _settings.CheckWasPerformed)
            {
                return;
            }

            OperationResult<bool> isConsentRequiredResult = await _gdprService.CheckConsentAsync(cancellationToken);
            if (isConsentRequiredResult.IsCompleted)
            {
                Log.Info($"GDPR consent required check returned {isConsentRequiredResult.Result}.");

                if (isConsentRequiredResult.Result)
                {
                    await _openGdprPopupCommand.ExecuteAsync(viewContext, cancellationToken);

                    _settings.CheckWasPerformed = true;
                }
            }
            else
            {
                Log.Warn("GDPR consent required check failed.");
            }
        }
    }
}
