/*
 * Runs the help-friends popup as a controller. On start it loads the pending ingredient requests
 * behind a spinner overlay, records their ids in the requests repository, builds the popup through
 * the factory and shows it. It completes with Unit.Nothing once the show command's task has ended.
 * While the popup is up, its button and timer events go to handlers that call the service, then
 * reload the list, push it into the popup and raise a bubbling update event. Each result is
 * checked for cancellation or a dead controller before the popup is touched. Handlers are attached
 * once the popup exists and detached in OnStop, and the popup is disposed in OnDispose.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.External.Bsn.IngredientInfoPopup;
using BB.Features.Chef.External.Events;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;
using BB.Features.InGameNotifications;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
    internal class ChefHelpFriendsPopupController : ControllerWithResultBase
    {
        public override bool HasFastInitialization => true;

        private readonly IShowChefNfcIngredientInfoPopupCommand _showIngredientCommand;
        private readonly IChefHelpFriendsService _helpFriendsService;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IChefHelpFriendsPopupFactory _popupFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefIngredientRequestsRepository _chefIngredientRequestsRepository;

        /// <summary>
        /// Assigned only after ShowPopupAsync has created the popup, and it stays null if loading
        /// is cancelled before that. That is why OnStop checks it and OnDispose uses
        /// DisposeIfNotNull.
        /// </summary>
        private IChefHelpFriendsPopup _helpFriendsPopup;

        public ChefHelpFriendsPopupController(IShowChefNfcIngredientInfoPopupCommand showIngredientCommand,
            IShowPopupCommand showPopupCommand,
            IChefHelpFriendsPopupFactory popupFactory,
            IChefHelpFriendsService helpFriendsService,
            IOverlayFactory overlayFactory,
            IInGameNotificationsFacade inGameNotificationsFacade,
            IChefAnalytics chefAnalytics,
            IChefIngredientRequestsRepository chefIngredientRequestsRepository)
        {
            _showIngredientCommand = showIngredientCommand;
            _showPopupCommand = showPopupCommand;
            _popupFactory = popupFactory;
            _helpFriendsService = helpFriendsService;
            _overlayFactory = overlayFactory;
            _inGameNotificationsFacade = inGameNotificationsFacade;
            _chefAnalytics = chefAnalytics;
            _chefIngredientRequestsRepository = chefIngredientRequestsRepository;
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The first load runs in an overlay child context tied to StopToken. A cancelled load
            // or a stopped controller completes the controller with Unit.Nothing and never creates
            // a popup.
            var requestsModelResult = await ExecuteInOverlayAsync(vc => _helpFriendsService.GetHelpFriendsPopupDataAsync(vc, StopToken));
            if (requestsModelResult.IsCancelled || StopToken.IsCancellationRequested)
            {
                Complete(Unit.Nothing);
                return;
            }

            var requestsModel = requestsModelResult.Result;
            // The repository gets the ids of the requests now listed. UpdateHelpFriendsPopupAsync
            // repeats this after every change, so the repository and the popup hold the same set.
            _chefIngredientRequestsRepository.Update(requestsModel.ChefIngredientRequestModels.Select(r => r.RequestId));
            // Complete below runs only after ShowPopupAsync returns, and that happens only when
            // the show command's task has finished.
            await ViewContext.ExecuteInChildAsync(vс => ShowPopupAsync(requestsModel, vс));
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // Null when the controller stops before the popup was created, in which case no
            // handlers were ever attached.
            if (_helpFriendsPopup != null)
            {
                _helpFriendsPopup.IngredientButtonClicked -= OnIngredientButtonClicked;
                _helpFriendsPopup.HelpButtonClicked -= OnHelpButtonClicked;
                _helpFriendsPopup.DeclineButtonClicked -= OnDeclineButtonClicked;
                _helpFriendsPopup.RequestExpired -= OnRequestExpired;
                _helpFriendsPopup.GiftingLimitationsTimerExpired -= OnGiftingLimitationsTimerExpired;
            }
        }

        protected override void OnDispose()
        {
            _helpFriendsPopup.DisposeIfNotNull();
        }

        private async Task<IOperationResult> ShowPopupAsync(ChefIngredientRequestsViewModel requestsModel, IViewContext viewContext)
        {
            // Creating the popup may load a resource, so it also runs behind the spinner. A
            // cancelled creation or a dead controller returns Cancelled before the field or any
            // handler is set.
            var popupResult = await ExecuteInOverlayAsync(vc => _popupFactory.CreatePopupAsync(requestsModel, vc, StopToken));
            if (popupResult.IsCancelled || IsControllerDead)
                return OperationResult.Cancelled;

            _helpFriendsPopup = popupResult.Result;
            // Handlers are attached before the popup is shown, so clicks and timer expiries during
            // display reach the controller. OnStop detaches exactly these five.
            _helpFriendsPopup.IngredientButtonClicked += OnIngredientButtonClicked;
            _helpFriendsPopup.HelpButtonClicked += OnHelpButtonClicked;
            _helpFriendsPopup.DeclineButtonClicked += OnDeclineButtonClicked;
            _helpFriendsPopup.RequestExpired += OnRequestExpired;
            _helpFriendsPopup.GiftingLimitationsTimerExpired += OnGiftingLimitationsTimerExpired;

            // Shown with the DefaultNoTapOutside behavior and the controller's StopToken. This
            // method's result is whatever the show command returns.
            return await _showPopupCommand.ShowPopupAsync(_helpFriendsPopup, viewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);
        }

        /// <summary>
        /// Opens the ingredient info popup with this controller as parent, passing the row's chef
        /// id and ingredient id.
        /// </summary>
        private async void OnIngredientButtonClicked(ChefHelpFriendsTableItemViewModel viewModel)
        {
            await ExecuteInOverlayAsync(vс => 
                _showIngredientCommand.ExecuteAsync(this, viewModel.ChefId, viewModel.Ingredient.IngredientId, vс, StopToken));
        }

        private async void OnHelpButtonClicked(ChefHelpFriendsTableItemViewModel viewModel)
        {
            // Analytics is sent on the click itself, before the accept request, so it is recorded
            // whether or not the request succeeds.
            _chefAnalytics.SendIngredientRequestHelpButtonClicked(viewModel.ChefId);
            await ExecuteInOverlayAsync(vc => AcceptHelpFriendRequestAsync(viewModel, vc));
        }

        private async void OnDeclineButtonClicked(ChefHelpFriendsTableItemViewModel viewModel)
        {
            await ExecuteInOverlayAsync(vc => DeclineHelpFriendRequestAsync(viewModel, vc));
        }

        /// <summary>
        /// An expired request triggers a full reload of the list from the service rather than
        /// removing the single row locally.
        /// </summary>
        private async void OnRequestExpired(ChefHelpFriendsTableItemViewModel viewModel)
        {
            await ExecuteInOverlayAsync(UpdateHelpFriendsPopupAsync);
        }

        /// <summary>
        /// The end of the gifting-limitations timer also reloads the list, so the popup gets fresh
        /// send amounts and cooldown.
        /// </summary>
        private async void OnGiftingLimitationsTimerExpired ()
        {
            await ExecuteInOverlayAsync(UpdateHelpFriendsPopupAsync);
        }
        
        private async Task<IOperationResult> AcceptHelpFriendRequestAsync(ChefHelpFriendsTableItemViewModel viewModel, IViewContext viewContext)
        {
            var result = await _helpFriendsService.AcceptHelpFriendRequestAsync(viewModel, viewContext, StopToken);
            // Only a dead controller stops here. A completed call whose result is true shows the
            // sent notification, and the list is reloaded in every other case as well.
            if (IsControllerDead)
                return OperationResult.Cancelled;
            
            if (result.IsCompleted && result.Result)
                _inGameNotificationsFacade.ShowSendGiftableItemNotification(viewModel.Ingredient.IngredientName, 1);
            
            return await UpdateHelpFriendsPopupAsync(viewContext);
        }

        private async Task<IOperationResult> DeclineHelpFriendRequestAsync(ChefHelpFriendsTableItemViewModel viewModel, IViewContext viewContext)
        {
            var result = await _helpFriendsService.DeclineHelpFriendRequestAsync(viewModel.RequestId, viewContext, StopToken);
            // Unlike accept, a cancelled decline skips the reload as well.
            if (result.IsCancelled || IsControllerDead)
                return OperationResult.Cancelled;
            
            return await UpdateHelpFriendsPopupAsync(viewContext);
        }
        
        private async Task<IOperationResult> UpdateHelpFriendsPopupAsync(IViewContext vc)
        {
            // No overlay is opened here, because every caller already runs inside
            // ExecuteInOverlayAsync and passes that child context in.
            var requestsModelResult = await _helpFriendsService.GetHelpFriendsPopupDataAsync(vc, StopToken);
            if (requestsModelResult.IsCancelled || IsControllerDead)
                return OperationResult.Cancelled;
                
            var requestsModel = requestsModelResult.Result;
            _chefIngredientRequestsRepository.Update(requestsModel.ChefIngredientRequestModels.Select(r => r.RequestId));
            // _helpFriendsPopup is set here, since this method is reached only from popup event
            // handlers, which are attached after the field is assigned.
            _helpFriendsPopup.Update(requestsModel);
            // Carries the request count and whether any sends remain. For example, 3 requests with
            // IngredientSendAmount 0 dispatch (3, false).
            DispatchBubblingEvent(new ChefHelpFriendsRequestsUpdatedEvent(
                requestsModel.ChefIngredientRequestModels.Count,
                requestsModel.GiftingLimitationsModel.IngredientSendAmount > 0));
            
            return OperationResult.Completed;
        }

        private async Task<T> ExecuteInOverlayAsync<T>(Func<IViewContext, Task<T>> f)
        {
            // The using block disposes the overlay after the awaited child task finishes or
            // throws, so the spinner ends together with the work.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                return await ViewContext.ExecuteInChildAsync(f);
            }
        }
    }
}
