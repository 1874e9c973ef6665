/*
 * Drives the trade-offer popup for a chef session, from first showing through accept or decline to
 * reward collection. OnStart subscribes to data-update and show-request events, then either shows
 * the popup or updates the character, and finally raises TradeOfferOperationsCompleted.
 * CreateAndShowPopupAsync lets only one showing run at a time. It creates the popup under a
 * spinner, hides the character, shows the popup and awaits it, and completes _popupShowingTcs only
 * when the whole flow ends. The button handlers send analytics and call the trade-offer service.
 * Several of them wait on that completion source before finishing, so they share _popup,
 * _popupShowingTask and the stored ingredient count across awaits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ConfirmationPopups;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.Utils.Showing.Views;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal class ChefTradeOfferPopupController : ControllerBase
    {
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefShowTradeOfferPopupFactory _tradeOfferPopupFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly Func<ChefShowingBehaviorFactory> _showingBehaviorBuilderFactory;
        private readonly IChefSendTooltipImpressionCommand _tooltipImpressionCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly Func<ContainerNode, IChefTradeOfferCharacterComponent> _characterComponentFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IChefTradeOfferService _tradeOfferService;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IRewardsManager _rewardsManager;
        private readonly IChefFlyRewardsAnimationPresenter _flyRewardsAnimationPresenter;

        private IChefTradeOfferCharacterComponent _characterComponent;
        /// <summary>
        /// Guards against overlapping showings; it is set at the start of a showing and cleared
        /// when the inner using block exits on any path.
        /// </summary>
        private bool _isPopupShown;
        private IChefTradeOfferPopup _popup;

        /// <summary>
        /// Collect waits on this same task, so its final steps run only after the showing call has
        /// finished.
        /// </summary>
        private Task _popupShowingTask;

        private ChefAcceptedTradeOfferViewModel _rewardViewModel;
        /// <summary>
        /// Captured at accept time, so the congratulations and collect analytics report the same
        /// count even if the session changes in between.
        /// </summary>
        private int _tradeOfferIngredientsRange;
        /// <summary>
        /// Replaced per showing and completed at the very end of CreateAndShowPopupAsync;
        /// maybe-later and decline await it so their final steps come after the showing's own
        /// character update.
        /// </summary>
        private TaskCompletionSource<Unit> _popupShowingTcs;

        public ChefTradeOfferPopupController(
            ChefSession chefSession,
            IChefShowTradeOfferPopupFactory tradeOfferPopupFactory,
            IShowPopupCommand showPopupCommand,
            ChefEventAggregator eventAggregator,
            IChefSendTooltipImpressionCommand tooltipImpressionCommand,
            IOverlayFactory overlayFactory,
            Func<ContainerNode, IChefTradeOfferCharacterComponent> characterComponentFactory,
            IChefResourcesPathResolver pathResolver,
            IChefTradeOfferService tradeOfferService,
            Func<ChefShowingBehaviorFactory> showingBehaviorBuilderFactory,
            IRewardsHandler rewardsHandler,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IChefAnalytics chefAnalytics,
            IRewardsManager rewardsManager,
            IChefFlyRewardsAnimationPresenter flyRewardsAnimationPresenter)
        {
            _chefSession = chefSession;
            _tradeOfferPopupFactory = tradeOfferPopupFactory;
            _showPopupCommand = showPopupCommand;
            _eventAggregator = eventAggregator;
            _tooltipImpressionCommand = tooltipImpressionCommand;
            _overlayFactory = overlayFactory;
            _characterComponentFactory = characterComponentFactory;
            _pathResolver = pathResolver;
            _tradeOfferService = tradeOfferService;
            _showingBehaviorBuilderFactory = showingBehaviorBuilderFactory;
            _rewardsHandler = rewardsHandler;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _chefAnalytics = chefAnalytics;
            _rewardsManager = rewardsManager;
            _flyRewardsAnimationPresenter = flyRewardsAnimationPresenter;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Built here on the canvas so OnStart and the event handlers always have a character
            // component to show or hide.
            _characterComponent = _characterComponentFactory(Canvas);
        }

        protected override async void OnStart()
        {
            // Subscriptions come before the first check, so data updates arriving while the
            // initial popup awaits are still handled; the guard in CreateAndShowPopupAsync stops a
            // second popup.
            _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            _eventAggregator.TradeOfferPopupShowRequested.Subscribe(OnTradeOfferPopupShowRequested);

            if (_chefSession.TradeOffer.ShouldShowTradeOfferPopup)
            {
                await CreateAndShowPopupAsync(ChefTradeOfferPopup.PopupState.Initial);
            }
            else
            {
                await UpdateCharacterAsync();
            }

            // Raised after either branch, whether a popup was shown or only the character was
            // updated.
            SendTradeOfferOperationsComplete();
        }

        protected override void OnStop()
        {
            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
            _eventAggregator.TradeOfferPopupShowRequested.Unsubscribe(OnTradeOfferPopupShowRequested);
        }

        protected override void OnDispose()
        {
            _flyRewardsAnimationPresenter.Dispose();
        }

        /// <summary>
        /// The returned disposable removes the same five handlers; it is used in a using block, so
        /// they are detached when the showing flow leaves that block.
        /// </summary>
        private DisposableSource SubscribePopup()
        {
            _popup.ChooseGiftButtonClicked += OnChooseGiftButtonClicked;
            _popup.MaybeLaterButtonClicked += OnMaybeLaterButtonClicked;
            _popup.AcceptButtonClicked += OnAcceptButtonClicked;
            _popup.ThanksButtonClicked += OnThanksButtonClicked;
            _popup.CollectButtonClicked += OnCollectButtonClicked;
            return new DisposableSource(() =>
            {
                _popup.ChooseGiftButtonClicked -= OnChooseGiftButtonClicked;
                _popup.MaybeLaterButtonClicked -= OnMaybeLaterButtonClicked;
                _popup.AcceptButtonClicked -= OnAcceptButtonClicked;
                _popup.ThanksButtonClicked -= OnThanksButtonClicked;
                _popup.CollectButtonClicked -= OnCollectButtonClicked;
            });
        }

        private void OnTradeOfferPopupShowRequested()
        {
            // The task is not awaited; a request that arrives during a showing is dropped by the
            // _isPopupShown guard.
            CreateAndShowPopupAsync(ChefTradeOfferPopup.PopupState.Initial);
        }

        private async void OnChefDataUpdated(ChefDataUpdatedEventMode a)
        {
            // The character is refreshed first; a new popup follows only if the session still asks
            // for one.
            await UpdateCharacterAsync();

            if (_chefSession.TradeOffer.ShouldShowTradeOfferPopup)
            {
                await CreateAndShowPopupAsync(ChefTradeOfferPopup.PopupState.Initial);
            }
        }

        private async Task CreateAndShowPopupAsync(ChefTradeOfferPopup.PopupState state)
        {
            // An early return here leaves the previous _popupShowingTcs in place rather than
            // creating a new one.
            if (_isPopupShown || !_chefSession.TradeOffer.IsActive)
            {
                return;
            }

            _isPopupShown = true;
            _popupShowingTcs = new TaskCompletionSource<Unit>();

            // This is a using declaration, so it runs at method exit after the isShownDisposable
            // block. The completion source is therefore set only after the impression, the shown
            // flag and the character update, or at any earlier return.
            using var tcsDisposable = new DisposableSource(() => { _popupShowingTcs.TrySetResult(Unit.Nothing); });
            using (var isShownDisposable = new DisposableSource(() => { _isPopupShown = false; }))
            {
                // The view model is built from the session at call time, inside the spinner
                // overlay.
                var popupResult = await ExecuteInSpinnerOverlayAsync(() =>
                    _tradeOfferPopupFactory.CreatePopupAsync(state, CreateTradeOfferViewModel(), ViewContext, StopToken)
                );

                if (popupResult.IsCancelled || IsControllerDead)
                {
                    // On cancellation or a dead controller, any popup that was created anyway is
                    // disposed here.
                    popupResult.DisposeIfCompleted();
                    return;
                }

                _popup = popupResult.Result;

                // Disposal runs in reverse order: handlers are detached first, then the popup is
                // disposed.
                using (var popupDisposable = _popup)
                using (var popupSubscription = SubscribePopup())
                {
                    // The character is hidden behind an invisible overlay, which blocks input
                    // before the popup appears.
                    await ExecuteInOverlayAsync(_characterComponent.HideAsync, OverlaySettings.InvisibleOverlay);

                    if (IsControllerDead)
                    {
                        return;
                    }

                    _popupShowingTask = _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken,
                        _showingBehaviorBuilderFactory().WithFade().Create());

                    await _popupShowingTask;

                    if (IsControllerDead)
                    {
                        return;
                    }
                }
            }

            // Reached only if the controller is still alive after the showing task completes.
            _tooltipImpressionCommand.Execute("trade_offer_popup_viewed");

            _chefSession.TradeOffer.SetTradeOfferPopupShown();
            await UpdateCharacterAsync();
        }

        private Task UpdateCharacterAsync()
        {
            // The character is visible only while the offer is active.
            if (!_chefSession.TradeOffer.IsActive)
            {
                return _characterComponent.HideAsync();
            }

            return _characterComponent.ShowAsync();
        }

        private void SendTradeOfferOperationsComplete()
        {
            _eventAggregator.TradeOfferOperationsCompleted.Raise();
        }

        private async void OnMaybeLaterButtonClicked()
        {
            _chefAnalytics.SendTradeOfferMaybeLaterClicked(_chefSession.Id);
            // Waiting for the showing flow means its closing UpdateCharacterAsync has already run,
            // so this hide is the last change to the character.
            await _popupShowingTcs.Task;

            if (IsControllerDead)
            {
                return;
            }

            await _characterComponent.HideAsync();
            SendTradeOfferOperationsComplete();
        }

        private void OnChooseGiftButtonClicked()
        {
            _chefAnalytics.SendTradeOfferChooseGiftClicked(_chefSession.Id);
        }

        private async void OnThanksButtonClicked()
        {
            // Only the ingredient count is reported, not the ingredients themselves.
            _chefAnalytics.SendTradeOfferChooseRewardPopupNoThanksClicked(
                _chefSession.Id,
                _chefSession.TradeOffer.Ingredients.Length
            );

            var confirmationPopupResult = await ShowConfirmationPopupAsync();

            // A cancelled confirmation or a dead controller also closes the trade-offer popup.
            if (confirmationPopupResult.IsCancelled || IsControllerDead)
            {
                _popup.DoClose(Unit.Nothing);
                return;
            }

            _chefAnalytics.SendTradeOfferChooseRewardPopupAreYouSurePopupConfirmationClicked(
                _chefSession.Id,
                confirmationPopupResult.Result
            );

            // True confirms the decline: the popup closes, the service declines under a spinner,
            // and completion is raised after the showing flow ends. False leaves the popup open.
            if (confirmationPopupResult.Result)
            {
                _popup.DoClose(Unit.Nothing);

                await ExecuteInSpinnerOverlayAsync(
                    () => _tradeOfferService.DeclineTradeOfferAsync(this, ViewContext, StopToken)
                );

                if (IsControllerDead)
                {
                    return;
                }

                await _popupShowingTcs.Task;

                SendTradeOfferOperationsComplete();
            }
        }

        private async void OnAcceptButtonClicked(int index)
        {
            _tradeOfferIngredientsRange = _chefSession.TradeOffer.Ingredients.Length;

            _chefAnalytics.SendTradeOfferChooseRewardPopupGiftClicked(_chefSession.Id,
                _tradeOfferIngredientsRange);

            // The accept runs in a child view context under a spinner and yields the
            // accepted-offer view model.
            var acceptResult = await ViewContext.ExecuteInChildAsync(vc =>
                ExecuteInSpinnerOverlayAsync(() =>
                    _tradeOfferService.AcceptTradeOfferAsync(this, index, vc, StopToken)
                )
            );

            if (acceptResult.IsCancelled || IsControllerDead)
            {
                _popup.DoClose(Unit.Nothing);
                return;
            }

            _rewardViewModel = acceptResult.Result;

            // The chosen reward is filled before the collect transition, so it is populated when
            // it becomes visible.
            await ExecuteInOverlayAsync(
                () => _setupRewardsComponentCommand.ExecuteAsync(
                    _popup.ChosenRewardComponent,
                    _rewardViewModel.Rewards,
                    StopToken
                ),
                OverlaySettings.SpinnerOverlay
            );

            if (IsControllerDead)
            {
                return;
            }

            // The invisible overlay blocks input while the popup animates into its collect stage.
            await ExecuteInOverlayAsync(
                () => _popup.GoToCollectStateAsync(),
                OverlaySettings.InvisibleOverlay
            );

            if (IsControllerDead)
            {
                return;
            }

            _chefAnalytics.SendTradeOfferCongratulationsPopupShown(
                _chefSession.Id,
                _tradeOfferIngredientsRange
            );
        }

        private async void OnCollectButtonClicked()
        {
            _chefAnalytics.SendTradeOfferCongratulationsPopupCollectClicked(
                _chefSession.Id,
                _tradeOfferIngredientsRange
            );

            // The popup is closed before the fly animation starts; that animation still reads
            // _popup.Content.
            _popup.DoClose(Unit.Nothing);

            // The fly animation and the end of the showing task are awaited together, so rewards
            // are handled only after both have finished.
            await Task.WhenAll(
                CollectRewardsAsync(),
                _popupShowingTask
            );

            if (IsControllerDead)
            {
                return;
            }

            // Reward handling runs under a spinner for the ChefTradeOfferAccepted event, and
            // completion is raised afterwards.
            await ExecuteInOverlayAsync(
                () => _rewardsHandler.HandleAsync(this, RewardEvent.ChefTradeOfferAccepted,
                    RewardsHandlerSettings.ChefRewardsHandlerSettings, ViewContext),
                OverlaySettings.SpinnerOverlay
            );

            SendTradeOfferOperationsComplete();
        }

        private Task CollectRewardsAsync()
        {
            // The rewards are listed for the accepted-offer event and passed to the presenter
            // before it animates.
            var rewards = _rewardsManager.List(RewardEvent.ChefTradeOfferAccepted).ToArray();
            _flyRewardsAnimationPresenter.Initialize(rewards);

            var animation = _flyRewardsAnimationPresenter.AnimateAsync(_popup.Content, ViewContext, StopToken);

            return Task.WhenAll(animation);
        }

        private Task<OperationResult<bool>> ShowConfirmationPopupAsync()
        {
            var showingBehavior = _showingBehaviorBuilderFactory()
                .Setup(b => { b.ShowOptions ^= ShowingBehaviorOptions.DestroyPrevious; })
                .WithFade()
                .Create();

            // The confirmation popup runs in a child view context and yields a bool inside an
            // OperationResult, which may be cancelled.
            return ViewContext.ExecuteInChildAsync(childViewContext =>
                _showPopupCommand.CreateAndShowPopupAsync<IChefTradeOfferConfirmationPopup, bool>(
                    _pathResolver.GetTradeOfferPantryConfirmationPopupPath(_chefSession.Id), childViewContext,
                    StopToken, showingBehavior: showingBehavior)
            );
        }

        private ChefTradeOfferViewModel CreateTradeOfferViewModel()
        {
            // One ingredient view model is built per session ingredient, each with its medium-size
            // image path; the rewards are passed through unchanged.
            var tradeOfferIngredientViewModels = _chefSession.TradeOffer.Ingredients
                .SelectArray(i => new ChefTradeOfferIngredientViewModel(i,
                    _pathResolver.GetIngredientImagePath(_chefSession.Id, i.Ingredient.Id, ChefResourceSize.Medium)
                ));

            var rewards = _chefSession.TradeOffer.Rewards;

            return new ChefTradeOfferViewModel(tradeOfferIngredientViewModels, rewards);
        }

        private async Task<TResult> ExecuteInSpinnerOverlayAsync<TResult>(Func<Task<TResult>> func)
        {
            // The overlay stays up until the function's task finishes and is disposed even if that
            // task throws; the result is passed through.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                return await func();
            }
        }

        private async Task ExecuteInOverlayAsync(Func<Task> func, OverlaySettings overlay)
        {
            // Same as the spinner helper, but with a caller-chosen overlay and no result.
            using (_overlayFactory.Show(ViewContext, overlay))
            {
                await func();
            }
        }
    }
}
