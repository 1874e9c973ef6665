/*
 * Runs the follow-up work for a store tab that has just been shown. It adds two tasks to a Flow
 * created with the caller's token, in this order: the powerup tab tutorial, then feature
 * triggering for the same tab. Both tasks return at once unless the tab is PowerUps. The tutorial
 * task creates its popup controller in a child view context with a spinner overlay shown. Feature
 * triggering hands fixed powerup-store triggering params to the store feature command, also in its
 * own child context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Ftue.PowerupStore;
using BB.Features.Store.Commands;
using BB.Features.Store.Models;
using Core.Utils;
using Monosyne;

namespace BB.Features.Store.MainPopup
{
    internal class StoreTabShownFlowExecutor : IStoreTabShownFlowExecutor
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IFtueInfoFacade _ftueInfoFacade;
        private readonly ITriggerStoreFeatureCommand _triggerStoreFeatureCommand;
        private readonly IOverlayFactory _overlayFactory;

        public StoreTabShownFlowExecutor(
            ICreateControllerCommand createControllerCommand, IFtueInfoFacade ftueInfoFacade,
            ITriggerStoreFeatureCommand triggerStoreFeatureCommand, IOverlayFactory overlayFactory)
        {
            _createControllerCommand = createControllerCommand;
            _triggerStoreFeatureCommand = triggerStoreFeatureCommand;
            _overlayFactory = overlayFactory;
            _ftueInfoFacade = ftueInfoFacade;
        }

        /// <summary>
        /// The returned task is whatever Flow.Run produces for the two tasks. The tutorial task
        /// gets the token, and the Flow is built with it too.
        /// </summary>
        public Task ExecuteAsync(ControllerBase controller, StoreTab tab, IViewContext viewContext, CancellationToken token)
        {
            return new Flow(token, nameof(StoreTabShownFlowExecutor))
                .WithTask(() => ShowTabTutorialAsync(controller, tab, viewContext, token), null)
                .WithTask(() => TriggerTabFeaturesAsync(controller, tab, viewContext), null)
                .Run();
        }

        private async Task ShowTabTutorialAsync(
            ControllerBase controller, StoreTab tab, IViewContext viewContext, CancellationToken token)
        {
            if (tab != StoreTab.PowerUps)
            {
                return;
            }

            // The hide event is dispatched before the step check, so the powerup widget is hidden
            // on the PowerUps tab even when the Store tutorial step is unavailable.
            controller.DispatchBubblingEvent(FtuePowerupWidgetEvent.Hide);
            if (!_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.Store))
            {
                return;
            }

            // Both usings end when the controller creation task finishes or throws. The overlay is
            // disposed first, then the child context, which is the reverse of creation order.
            using (var childContext = viewContext.CreateChild())
            using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerOverlay))
            {
                await _createControllerCommand.CreateAndAddControllerAsync<FtuePowerupsTabTutorialPopupController, Unit>(
                    controller, null, null, childContext, null, null, token, null);
            }
        }

        private Task TriggerTabFeaturesAsync(ControllerBase controller, StoreTab tab, IViewContext viewContext)
        {
            if (tab != StoreTab.PowerUps)
            {
                return Task.CompletedTask;
            }

            // Only the PowerUps tab has triggering params here; every other tab finishes with an
            // already completed task.
            return TriggerFeaturesAsync(controller, PredefinedTriggeringParams.OpenPowerupTileStore, viewContext);
        }

        private async Task TriggerFeaturesAsync(
            ControllerBase controller, TriggeringParams triggeringParams, IViewContext viewContext)
        {
            // The child context lives only until the feature command's task completes.
            using (var childViewContext = viewContext.CreateChild())
            {
                await _triggerStoreFeatureCommand.ExecuteAsync(controller, triggeringParams, childViewContext);
            }
        }
    }
}
