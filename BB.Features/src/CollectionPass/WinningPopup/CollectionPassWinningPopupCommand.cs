/*
 * Builds the winning popup through the view factory and shows it with a snapshot showing
 * behaviour. It reports whichever button closed it and, on Collect, may show the tutorial before
 * opening the inventory. While the popup is open, its tutorial button starts the tutorial in a
 * child view context without waiting for it.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.CollectionPass.Common;
using BB.Features.CollectionPass.Common.Communication.Analytics;
using BB.Features.CollectionPass.TutorialPopup;
using BB.Features.CollectionPass.WinningPopup.Popup;
using BB.Features.Inventory;
using BB.Features.Utils;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.CollectionPass.WinningPopup
{
    public class CollectionPassWinningPopupCommand : ICollectionPassWinningPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;

        private readonly IOpenUserInventoryCommand _openUserInventoryCommand;

        private readonly IShowingBehavior _showingBehavior;

        private readonly ICollectionPassAnalytics _analytics;

        private readonly ICollectionPassTutorialPopupCommand _tutorialPopupCommand;

        private readonly ICollectionPassManager _collectionPassManager;

        private readonly ICollectionPassViewFactory _collectionPassViewFactory;

        public CollectionPassWinningPopupCommand(IShowPopupCommand showPopupCommand, IOpenUserInventoryCommand openUserInventoryCommand, ShowingBehaviorFactory showingBehaviorFactory, ICollectionPassAnalytics analytics, ICollectionPassTutorialPopupCommand tutorialPopupCommand, ICollectionPassManager collectionPassManager, ICollectionPassViewFactory collectionPassViewFactory)
        {
            _showPopupCommand = showPopupCommand;
            _openUserInventoryCommand = openUserInventoryCommand;
            _analytics = analytics;
            _tutorialPopupCommand = tutorialPopupCommand;
            _collectionPassManager = collectionPassManager;
            _collectionPassViewFactory = collectionPassViewFactory;
            // One showing behaviour is created here and reused for every execution of this
            // command.
            _showingBehavior = showingBehaviorFactory.WithSnapshot().Create();
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, CollectionPassWinningPopupParameters parameters, CancellationToken token)
        {
            OperationResult<ICollectionPassWinningPopup> result = await _collectionPassViewFactory.CreateWinningPopupAsync(parameters, viewContext, token);
            // On cancellation the popup is never shown, and the using below is not reached.
            // DisposeIfCompleted releases a popup the factory did finish creating.
            if (token.IsCancellationRequested || result.IsCancelled)
            {
                result.DisposeIfCompleted();
                return;
            }
            using ICollectionPassWinningPopup popup = result.Result;
            // The handler is kept in a local so the same delegate instance can be removed in
            // finally. AvoidUnobserved lets the click start the tutorial without blocking the
            // event.
            Action onTutorialButtonClicked = delegate
            {
                ShowTutorialAsync(viewContext, token).AvoidUnobserved();
            };
            popup.TutorialButtonClicked += onTutorialButtonClicked;
            try
            {
                OperationResult<CollectionPassWinningPopupResult> operationResult = await _showPopupCommand.ShowPopupAsync<CollectionPassWinningPopupResult>(popup, viewContext, token, _showingBehavior);
                if (!token.IsCancellationRequested && !operationResult.IsCancelled)
                {
                    _analytics.ReportWinningPopupButtonClicked(operationResult.Result);
                    // Only Collect leads on to the tutorial and the inventory; the other results
                    // are just reported.
                    if (operationResult.Result == CollectionPassWinningPopupResult.Collect)
                    {
                        if (_collectionPassManager.ShouldTutorialBeShown())
                        {
                            // The tutorial is awaited first, so the inventory opens only after the
                            // tutorial is done.
                            await ShowTutorialAsync(viewContext, token);
                        }
                        // The token is checked again because it may have been cancelled while the
                        // tutorial was shown.
                        if (!token.IsCancellationRequested)
                        {
                            await NavigateToInventoryAsync(controller, viewContext, parameters);
                        }
                    }
                }
            }
            finally
            {
                // Unsubscribing here runs before the using declaration disposes the popup, whether
                // the show completed or threw.
                popup.TutorialButtonClicked -= onTutorialButtonClicked;
            }
        }

        private async Task ShowTutorialAsync(IViewContext viewContext, CancellationToken token)
        {
            using IViewContext childContext = viewContext.CreateChild();
            await _tutorialPopupCommand.ExecuteAsync(childContext, token);
        }

        private Task NavigateToInventoryAsync(ControllerBase controller, IViewContext viewContext, CollectionPassWinningPopupParameters parameters)
        {
            // A positive CityId selects the city decor tab; the default 0 selects Decor. For
            // example, CityId 3 opens CityDecor for city 3, and 0 opens Decor.
            InventoryTab tab = ((parameters.CityId > 0) ? InventoryTab.CityDecor : InventoryTab.Decor);
            return _openUserInventoryCommand.ExecuteAsync(controller, tab, parameters.CityId, viewContext);
        }
    }
}
