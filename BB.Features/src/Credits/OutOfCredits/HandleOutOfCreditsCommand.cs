/*
 * Runs the whole reaction to a lack of credits on a controller. It fetches a decision from the
 * params command behind a spinner overlay, then opens the piggy, triggers featured offers, or
 * opens the credits store tab. All follow-up screens share one child view context that lives until
 * the method returns. The controller's StopToken is checked after the fetch and again after
 * triggering, so a stopped controller opens nothing further.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Piggy.Common;
using BB.Features.Piggy.Common.Data;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using XLog;

namespace BB.Features.Credits.OutOfCredits
{
    internal class HandleOutOfCreditsCommand : IHandleOutOfCreditsCommand
    {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly IOpenPiggyCommand _openPiggyCommand;
        private readonly IGetOutOfCreditsParamsCommand _getOutOfCreditsParamsCommand;

        public HandleOutOfCreditsCommand(
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IOverlayFactory overlayFactory,
            IOpenStoreCommand openStoreCommand,
            IOpenPiggyCommand openPiggyCommand,
            IGetOutOfCreditsParamsCommand getOutOfCreditsParamsCommand)
        {
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _overlayFactory = overlayFactory;
            _openStoreCommand = openStoreCommand;
            _openPiggyCommand = openPiggyCommand;
            _getOutOfCreditsParamsCommand = getOutOfCreditsParamsCommand;
        }

        public async Task ExecuteAsync(ControllerBase controller, OutOfCreditsParams parameters, StoreOpeningContext openingContext)
        {
            Log.Info($"Requesting out of credits handling parameters for city {parameters.CityId}, mode {parameters.ModeIndex}, bundle {parameters.BundleIndex}...");

            using IViewContext childContext = controller.ViewContext.CreateChild();
            OutOfCreditsHandlingParams handlingParams;

            // The overlay is disposed as soon as the fetch completes, before any follow-up screen
            // opens.
            using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                handlingParams = await _getOutOfCreditsParamsCommand.ExecuteAsync(parameters, childContext, controller.StopToken);
            }

            if (controller.StopToken.IsCancellationRequested)
            {
                return;
            }

            if (handlingParams.OpenPiggy)
            {
                Log.Info("Opening piggy...");
                await _openPiggyCommand.ExecuteAsync(controller, PiggySource.City, childContext);
                return;
            }

            // If triggering reports true, or the controller stopped in the meantime, the store is
            // skipped. Example: params from HandleWithFeatures with the fallback have
            // TriggerFeatures and OpenStore both true, so if TriggerAsync returns false, the
            // Credits tab opens.
            if (handlingParams.TriggerFeatures)
            {
                Log.Info("Triggering features...");
                if (await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.OutOfCredits, controller)
                    || controller.StopToken.IsCancellationRequested)
                {
                    return;
                }
            }

            if (handlingParams.OpenStore)
            {
                Log.Info("Opening store...");
                await _openStoreCommand.ExecuteAsync(controller, StoreTab.Credits, openingContext, childContext);
            }
        }

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(HandleOutOfCreditsCommand));
    }
}
