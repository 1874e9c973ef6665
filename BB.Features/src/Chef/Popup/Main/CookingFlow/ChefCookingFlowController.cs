/*
 * Acts as the UI side of the chef cooking flow: it puts its private methods as delegates on a
 * shared flow data holder, and a separate cooking flow handler calls them to show overlays and
 * popups, run reward sequences, open the tier map and trigger a featured item. OnInitialize sets
 * these delegates and OnDispose sets them back to null. Once started, the controller listens for
 * main page, cooking flow request and termination events. A request runs the handler under a
 * cancellation source linked to the controller's stop token, and a termination event cancels it.
 * Restaurant-completed readiness is a one-shot task, completed either by an event or by the
 * popup's own result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.CookingFlow.Category.Completed;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.CookingFlow.LeaderBoardUnlocked;
using BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted;
using BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Completed;
using BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.HugeSuccess;
using BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Unlocked;
using BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.UnlockAnimation;
using BB.Features.Chef.Popup.Main.CookingFlow.SeedsUnlocked;
using BB.Features.Chef.Popup.Main.CookingFlow.TierLevelUp;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CookingFlow
{
    internal partial class ChefCookingFlowController : ControllerBase
    {
        private readonly ChefEventAggregator _eventAggregator;
        private readonly ChefSession _chefSession;
        private readonly IChefCookingFlowHandler _cookingFlowHandler;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IChefCookingFlowDataHolder _flowDataHolder;
        private readonly IChefMainPagePlaceholderProvider _placeholderProvider;
        private readonly IOpenChefSecretCategoryCompletedPopupCommand _openSecretCategoryCompletedPopupCommand;
        private readonly IOpenHugeSuccessPopupCommand _openHugeSuccessPopupCommand;
        private readonly IOpenChefRestaurantCompletedPopupCommand _openChefRestaurantCompletedPopupCommand;
        private readonly IRewardsManager _rewardsManager;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IOpenChefTierLevelUpPopupCommand _openChefTierLevelUpPopupCommand;
        private readonly IChefNavigationService _navigationService;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IChefCategoryCompletionFeatureProvider _chefCategoryCompletionFeatureProvider;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IShowLeaderBoardUnlockedPopupCommand _showLeaderBoardUnlockedPopupCommand;

        /// <summary>
        /// One-shot signal for the restaurant-completed popup. It is created once per controller,
        /// so only the first TrySetResult takes effect, from either HandleEvent or
        /// OpenRestaurantCompletedPopup. Every later caller of RestaurantCompletedPopupReady gets
        /// the same task, already completed.
        /// </summary>
        private readonly TaskCompletionSource<IOperationResult> _restaurantCompletedReadySource
            = new TaskCompletionSource<IOperationResult>();

        /// <summary>
        /// Linked source for the flow that is running. It is replaced on each request and set to
        /// null only by OnCookingFlowTerminated.
        /// </summary>
        private CancellationTokenSource _cookingFlowCts;

        public ChefCookingFlowController(
            ChefEventAggregator eventAggregator,
            ChefSession chefSession,
            IChefCookingFlowHandler cookingFlowHandler,
            ICreateControllerCommand createControllerCommand,
            IChefMainPagePlaceholderProvider placeholderProvider,
            IChefCookingFlowDataHolder flowDataHolder,
            IOpenChefRestaurantCompletedPopupCommand openChefRestaurantCompletedPopupCommand,
            IOpenChefSecretCategoryCompletedPopupCommand openSecretCategoryCompletedPopupCommand,
            IOpenHugeSuccessPopupCommand openHugeSuccessPopupCommand,
            IRewardsManager rewardsManager,
            IRewardsHandler rewardsHandler,
            IOpenChefTierLevelUpPopupCommand openChefTierLevelUpPopupCommand,
            IShowLeaderBoardUnlockedPopupCommand showLeaderBoardUnlockedPopupCommand,
            IChefNavigationService navigationService,
            IMusicCoordinator musicCoordinator,
            IChefCategoryCompletionFeatureProvider chefCategoryCompletionFeatureProvider,
            IFeaturedTriggeringSystem featuredTriggeringSystem)
        {
            _eventAggregator = eventAggregator;
            _chefSession = chefSession;
            _cookingFlowHandler = cookingFlowHandler;
            _createControllerCommand = createControllerCommand;
            _flowDataHolder = flowDataHolder;
            _placeholderProvider = placeholderProvider;
            _openChefRestaurantCompletedPopupCommand = openChefRestaurantCompletedPopupCommand;
            _openSecretCategoryCompletedPopupCommand = openSecretCategoryCompletedPopupCommand;
            _openHugeSuccessPopupCommand = openHugeSuccessPopupCommand;
            _rewardsManager = rewardsManager;
            _rewardsHandler = rewardsHandler;
            _openChefTierLevelUpPopupCommand = openChefTierLevelUpPopupCommand;
            _showLeaderBoardUnlockedPopupCommand = showLeaderBoardUnlockedPopupCommand;
            _navigationService = navigationService;
            _musicCoordinator = musicCoordinator;
            _chefCategoryCompletionFeatureProvider = chefCategoryCompletionFeatureProvider;
            _featuredTriggeringSystem = featuredTriggeringSystem;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Each assignment lets the flow handler call a UI step through the data holder without
            // a reference to this controller.
            _flowDataHolder.ShowRoundCompletePopup = ShowRoundCompletePopupAsync;
            _flowDataHolder.CreateCategoryCompletedOverlay = CreateCategoryCompletedAsync;
            _flowDataHolder.ShowSecretCategoryUnlockedOverlay = ShowSecretCategoryUnlockedAsync;
            _flowDataHolder.OpenRestaurantCompletedPopup = OpenRestaurantCompletedPopup;
            // The lambda returns the same task on every call, so any number of awaiters observe a
            // single completion.
            _flowDataHolder.RestaurantCompletedPopupReady = () => _restaurantCompletedReadySource.Task;
            _flowDataHolder.ClaimCategoryCompletedRewards = ClaimCategoryCompletedRewards;
            _flowDataHolder.HandleRemainingDishCookedRewards = HandleRemainingDishCookedRewardsAsync;
            _flowDataHolder.ShowSecretCategoryCompletedPopup = ShowSecretCategoryCompletedPopupAsync;
            _flowDataHolder.ShowSecretCategoryHugeSuccessPopup = ShowSecretCategoryHugeSuccessPopupAsync;
            _flowDataHolder.PlaySecretCategoryUnlockAnimation = PlaySecretCategoryUnlockAsync;
            _flowDataHolder.PlayTierMapAnimations = PlayTierMapAnimationsAsync;
            _flowDataHolder.OpenTierMap = OpenTiersMapAsync;
            _flowDataHolder.HandleCategorySetCompletedRewards = HandleCategorySetCompletedRewardsAsync;
            _flowDataHolder.ShowLeaderBoardUnlockedPopup = ShowLeaderBoardUnlockedPopupAsync;
            _flowDataHolder.PlaySeedsUnlockAnimation = PlaySeedsBagUnlockAnimationAsync;
            _flowDataHolder.TriggerCategoryCompletionFeature = TriggerCategoryCompletionFeatureAsync;
        }

        protected override void OnStart()
        {
            // MainPageStarted supplies the layer animator and input locker that the flow uses. The
            // other two events start and cancel a flow.
            _eventAggregator.MainPageStarted.Subscribe(OnMainPageStarted);
            _eventAggregator.CookingFlowRequested.Subscribe(OnCookingFlowRequested);
            _eventAggregator.CookingFlowTerminated.Subscribe(OnCookingFlowTerminated);
        }

        protected override void OnStop()
        {
            _eventAggregator.MainPageStarted.Unsubscribe(OnMainPageStarted);
            _eventAggregator.CookingFlowRequested.Unsubscribe(OnCookingFlowRequested);
            _eventAggregator.CookingFlowTerminated.Unsubscribe(OnCookingFlowTerminated);
            // The component built in OnMainPageStarted is bound to this controller's canvas, so it
            // is dropped on stop. The next MainPageStarted event builds a new one.
            _flowDataHolder.LayerOrderAnimator = null;
            _flowDataHolder.KitchenInputLocker = null;
        }

        protected override void OnDispose()
        {
            _flowDataHolder.ShowRoundCompletePopup = null;
            _flowDataHolder.CreateCategoryCompletedOverlay = null;
            // This delegate is not set in OnInitialize. CreateCategoryCompletedAsync sets it, and
            // it is cleared here with the rest.
            _flowDataHolder.ShowCategoryCompletedOverlay = null;
            _flowDataHolder.ShowSecretCategoryUnlockedOverlay = null;
            _flowDataHolder.OpenRestaurantCompletedPopup = null;
            _flowDataHolder.RestaurantCompletedPopupReady = null;
            _flowDataHolder.ClaimCategoryCompletedRewards = null;
            _flowDataHolder.HandleRemainingDishCookedRewards = null;
            _flowDataHolder.ShowSecretCategoryCompletedPopup = null;
            _flowDataHolder.ShowSecretCategoryHugeSuccessPopup = null;
            _flowDataHolder.PlaySecretCategoryUnlockAnimation = null;
            _flowDataHolder.PlayTierMapAnimations = null;
            _flowDataHolder.OpenTierMap = null;
            _flowDataHolder.HandleCategorySetCompletedRewards = null;
            _flowDataHolder.ShowLeaderBoardUnlockedPopup = null;
            _flowDataHolder.PlaySeedsUnlockAnimation = null;
            _flowDataHolder.TriggerCategoryCompletionFeature = null;
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Marks the restaurant popup as ready with OperationResult.Completed and returns true,
            // so base handling never sees this event. If the popup result already completed the
            // source, that earlier result stands.
            if (e is RestaurantCompletedPopupReadyEvent)
            {
                _restaurantCompletedReadySource.TrySetResult(OperationResult.Completed);
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Creates a child view context for the overlay and disposes it only after the overlay
        /// controller finishes, so the view lives exactly as long as the overlay. The Unit result
        /// is discarded.
        /// </summary>
        private async Task ShowOverlayAsync<TController>(ContainerNode canvas)
            where TController : ControllerWithResultBase
        {
            using (IViewContext viewContext = ViewContext.CreateChild())
            {
                await _createControllerCommand.CreateAndAddControllerAsync<TController, Unit>(
                    this,
                    viewContext: viewContext,
                    canvas: canvas,
                    overlaySettings: OverlaySettings.InvisibleOverlay
                );
            }
        }

        /// <summary>
        /// Async void because it is an event handler. The session flag is true from before the
        /// handler starts until its awaited call returns. The linked token is cancelled either when
        /// the controller stops or when a termination event arrives.
        /// </summary>
        private async void OnCookingFlowRequested(DishModel model)
        {
            _chefSession.IsCookingFlowInProgress = true;
            _cookingFlowCts = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            await _cookingFlowHandler.HandleAsync(_cookingFlowCts.Token).WithFastCancellationSafe(_cookingFlowCts.Token);
            _chefSession.IsCookingFlowInProgress = false;
            // Raised after the flag is cleared, so subscribers see the session as no longer
            // cooking.
            _eventAggregator.CookingFlowEnded.Raise();
        }

        private void OnCookingFlowTerminated()
        {
            // The null check makes a termination with no recorded flow, or a repeated termination,
            // do nothing. Setting the field to null stops a second event from cancelling the same
            // source again.
            if (_cookingFlowCts != null)
            {
                _cookingFlowCts.Cancel();
                _cookingFlowCts = null;
            }
        }

        private void OnMainPageStarted()
        {
            // One component built on this controller's Canvas serves as both the layer order
            // animator and the kitchen input locker.
            ChefCookingFlowComponent component = new ChefCookingFlowComponent(Canvas);
            _flowDataHolder.LayerOrderAnimator = component;
            _flowDataHolder.KitchenInputLocker = component;
        }

        /// <summary>
        /// Creates the overlay controller without awaiting its display. Showing it is split off
        /// into ShowCategoryCompletedOverlay, so the flow handler can choose when to await it.
        /// </summary>
        private async Task CreateCategoryCompletedAsync()
        {
            Core.OperationResult<ChefCategoryCompletedOverlayController> t = await _createControllerCommand.CreateControllerAsync<ChefCategoryCompletedOverlayController>(
                viewContext: ViewContext,
                canvas: _placeholderProvider.CookingPopupPlaceholder
            );
            if (t.IsCompleted)
            {
                // The task from AddControllerWithResultAsync is stored, not awaited. If creation
                // did not complete, the holder keeps whatever value it had before.
                _flowDataHolder.ShowCategoryCompletedOverlay = this.AddControllerWithResultAsync(t.Result);
            }
        }

        private Task ShowSecretCategoryUnlockedAsync()
        {
            return ShowOverlayAsync<ChefSecretCategoryUnlockedOverlayController>(_placeholderProvider.OverlayPlaceholder);
        }

        /// <summary>
        /// Uses the same restaurant-completed command as OpenRestaurantCompletedPopup, but with
        /// Parent as owner. It discards the result and never touches the readiness source.
        /// </summary>
        private async Task ShowRoundCompletePopupAsync()
        {
            using (IViewContext popupViewContext = ViewContext.CreateChild())
            {
                await _openChefRestaurantCompletedPopupCommand.ExecuteAsync(Parent, popupViewContext);
            }
        }

        private async Task ShowSecretCategoryCompletedPopupAsync()
        {
            using (IViewContext popupViewContext = ViewContext.CreateChild())
            {
                await _openSecretCategoryCompletedPopupCommand.ExecuteAsync(Parent, popupViewContext);
            }
        }

        private async Task ShowSecretCategoryHugeSuccessPopupAsync()
        {
            using (IViewContext popupViewContext = ViewContext.CreateChild())
            {
                // This command takes the stop token rather than an owner controller, so stopping
                // the controller cancels it.
                await _openHugeSuccessPopupCommand.ExecuteAsync(popupViewContext, StopToken);
            }
        }

        /// <summary>
        /// Fire-and-forget: the caller returns at once and learns the outcome through
        /// RestaurantCompletedPopupReady. The source receives the popup's result unless the
        /// readiness event has already completed it.
        /// </summary>
        private async void OpenRestaurantCompletedPopup()
        {
            using (IViewContext popupViewContext = ViewContext.CreateChild())
            {
                var result = await _openChefRestaurantCompletedPopupCommand.ExecuteAsync(this, popupViewContext);
                _restaurantCompletedReadySource.TrySetResult(result);
            }
        }

        private void ClaimCategoryCompletedRewards()
        {
            // Claims all rewards of this event at once with no UI, unlike the dish-cooked and
            // category-set paths that go through HandleRewardsAsync.
            _rewardsManager.ClaimAll(RewardEvent.ChefCategoryCompleted);
        }

        private Task HandleRemainingDishCookedRewardsAsync()
        {
            return HandleRewardsAsync(RewardEvent.ChefDishCooked);
        }

        private Task PlaySecretCategoryUnlockAsync()
        {
            return ShowOverlayAsync<ChefSecretCategoryUnlockAnimationController>(_placeholderProvider.SecretCategoryUnlockAnimationPlaceholder);
        }

        /// <summary>
        /// Looks only at pending tier level-up and mid-tier gift rewards; if there are none,
        /// nothing is shown. For example, with only a mid-tier gift, the level-up popup is skipped
        /// and the tier map opens. With two level-ups, the popup shows the first and then the map
        /// opens.
        /// </summary>
        private async Task PlayTierMapAnimationsAsync()
        {
            RewardModel[] chefRewards = _rewardsManager.List()
                .Where(m => m.IsChefTierLevelUp() || m.IsChefMidTierGift())
                .ToArray();

            if (chefRewards.Any())
            {
                using (IViewContext childViewContext = ViewContext.CreateChild())
                {
                    var tierOverlay = chefRewards.FirstOrDefault(r => r.IsChefTierLevelUp());
                    if (tierOverlay != null)
                    {
                        await _openChefTierLevelUpPopupCommand.ExecuteAsync(this, childViewContext, tierOverlay);
                    }
                    // Checked after the popup's await, so a controller that died while the popup
                    // was open does not navigate.
                    if (IsControllerDead)
                    {
                        return;
                    }

                    await OpenTiersMapAsync();
                }
            }
        }

        /// <summary>
        /// Navigation runs at once; the completed task only fits the delegate's Task signature.
        /// </summary>
        private Task OpenTiersMapAsync()
        {
            _navigationService.NavigateToPage(ChefPage.TiersMap);
            return Task.CompletedTask;
        }

        private Task HandleCategorySetCompletedRewardsAsync()
        {
            return HandleRewardsAsync(RewardEvent.ChefCategorySetCompleted);
        }

        /// <summary>
        /// The uncontrolled-playback registration and the child view context both wrap the whole
        /// reward sequence. Both are released when handling ends, whether it finishes or throws.
        /// </summary>
        private async Task HandleRewardsAsync(RewardEvent rewardEvent)
        {
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                using (IViewContext childViewContext = ViewContext.CreateChild())
                {
                    await _rewardsHandler.HandleAsync(this, rewardEvent, RewardsHandlerSettings.ChefRewardsHandlerSettings, childViewContext);
                }
            }
        }

        private async Task ShowLeaderBoardUnlockedPopupAsync()
        {
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                // Cancelled by the controller's stop token rather than the cooking flow token.
                await _showLeaderBoardUnlockedPopupCommand.ExecuteAsync(childViewContext, StopToken);
            }
        }

        private Task PlaySeedsBagUnlockAnimationAsync()
        {
            // Shares the overlay placeholder with the secret-category unlocked overlay.
            return ShowOverlayAsync<GardenSeedsUnlockedPopupController>(_placeholderProvider.OverlayPlaceholder);
        }

        private async Task TriggerCategoryCompletionFeatureAsync()
        {
            // With no category completion feature configured, the task completes without
            // triggering anything or touching music.
            FeatureModel feature = _chefCategoryCompletionFeatureProvider.CategoryCompletionFeature;
            if (feature != null)
            {
                using (_musicCoordinator.RegisterUncontrolledPlayback())
                {
                    // Triggers just this one feature with this controller as owner, and passes
                    // null as the third argument.
                    await _featuredTriggeringSystem.TriggerAsync(new[] { feature }, this, null);
                }
            }
        }
    }
}
