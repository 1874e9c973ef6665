/*
 * Shows the store's loot info popup. A spinner with a light fade covers the view context while the
 * popup view is built, then the popup is shown with the move behaviour in a child view context.
 * Clicks on its info buttons open a LootInfoController tooltip in a further child context, using
 * the tooltip path from the path resolver. If building the view does not complete, nothing is
 * shown and the call returns quietly.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.LootInformation;
using BB.Features.LootInformation.Models;
using BB.Features.Store.Common;
using BB.Features.Store.InfoPopup;
using BB.Features.Store.Models;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.Commands
{
    internal class ShowStoreInfoPopupCommand : IShowStoreInfoPopupCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly IStoreViewFactory _storeViewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IStorePathResolver _storePathResolver;
        private readonly ICreateControllerCommand _createControllerCommand;
        
        public ShowStoreInfoPopupCommand(
            IOverlayFactory overlayFactory, 
            IStoreViewFactory storeViewFactory,
            IShowPopupCommand showPopupCommand,
            IStorePathResolver storePathResolver,
            ICreateControllerCommand createControllerCommand) {
            _overlayFactory = overlayFactory;
            _storeViewFactory = storeViewFactory;
            _showPopupCommand = showPopupCommand;
            _storePathResolver = storePathResolver;
            _createControllerCommand = createControllerCommand;
        }
        
        public async Task ExecuteAsync(ControllerBase controller, StoreLootInfoModel storeLootInfoModel, IViewContext viewContext, CancellationToken token) {
            OperationResult<IStoreInfoPopupView> popupResult;
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithLightFadeOverlay)) {
                popupResult = await _storeViewFactory.CreateInfoPopupAsync(controller, storeLootInfoModel, token);
            }
            
            // Both the child context and the popup view are disposed when showing ends, so this
            // method owns the popup returned by the factory.
            if (popupResult.IsCompleted) {
                using (var childViewContext = viewContext.CreateChild())
                using (var popup = popupResult.Result) {
                    // The handler is async void so it fits the InfoButtonClicked event. Each click
                    // gets its own grandchild context, disposed once the tooltip controller
                    // creation returns, and uses the outer cancellation token.
                    async void OnLootTooltipClicked(ContainerNode tooltipPlaceholder, LootInfoTooltipModel lootInfoTooltipModel) {
                        var parameters = new LootInfoController.Parameters(lootInfoTooltipModel, _storePathResolver.GetInfoTooltipPath(), tooltipPlaceholder);
                        using (var tooltipChildViewContext = childViewContext.CreateChild()) {
                            await _createControllerCommand.CreateAndAddControllerAsync<LootInfoController, LootInfoController.Parameters, Unit>(controller, parameters, viewContext: tooltipChildViewContext, cancellationToken: token);
                        }
                    }

                    popup.InfoButtonClicked += OnLootTooltipClicked;
                    await _showPopupCommand.ShowPopupAsync(popup, childViewContext, token, ShowingBehaviors.Move);
                    // The handler is detached once showing finishes, before the popup and its
                    // context are disposed.
                    popup.InfoButtonClicked -= OnLootTooltipClicked;
                }
            }
        }
    }
}
