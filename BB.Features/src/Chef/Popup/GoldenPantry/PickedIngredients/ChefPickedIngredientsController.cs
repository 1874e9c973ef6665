/*
 * Drives the golden pantry's picked-ingredients panel. It refreshes counters and animates the
 * presenter when the ingredients manager reports pick changes, and it runs the checkout flow from
 * the checkout button. OnInitialize builds the component, the presenter view and the expiration
 * countdown. OnStart subscribes to events and starts the timer, and OnStop unsubscribes and clears
 * the picks. Checkout waits for any glass table scroll, plays the prepare animations and opens the
 * confirmation popup. It then collects and navigates away on success, or rolls the animation back.
 * When the countdown stops, an expiration popup is shown, and then either the picks are reset for
 * the next pass or the view leaves to the pantry page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using Core;
using Core.Utils;
using BB.Features.Chef.Common.PantryPass;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.GoldenPantry.Confirmation;
using BB.Features.Chef.Popup.GoldenPantry.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients
{
    internal class ChefPickedIngredientsController : ControllerBase
    {
        /// <summary>
        /// Created from Canvas in OnInitialize and stays null before that. It is protected so
        /// derived controllers can reach the view.
        /// </summary>
        protected IChefPickedIngredientsComponent PickedIngredientsComponent;

        private readonly IChefGoldenPantryPickedIngredientsManager _ingredientsManager;
        private readonly IChefPickedIngredientsPresenter _pickedIngredientsPresenter;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly IChefGoldenPantryDataProvider _goldenPantryDataProvider;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IRewardsManager _rewardsManager;
        private readonly IChefPantryPassCheckoutAnimator _checkoutAnimator;
        private readonly IChefNavigationService _navigationService;
        private readonly ChefSession _chefSession;
        private readonly Func<ContainerNode, IChefPickedIngredientsComponent> _pickedIngredientsComponentFactory;
        private readonly IGoldenPantryPopupsOpener _goldenPantryPopupsOpener;
        private readonly IRequestCollectPantryPassesIngredientsCommand _collectCommand;

        /// <summary>
        /// Created in OnInitialize on the canvas frame pulse. Its Stopped handler is attached only
        /// between OnStart and OnStop.
        /// </summary>
        private Countdown _pantryPassExpirationCountdown;
        
        /// <summary>
        /// Set and cleared by the glass table scroll events. Checkout reads it so the
        /// flying-ingredient animation does not start while the table is still moving.
        /// </summary>
        private bool _isGlassTableIngredientsScrolling;

        public ChefPickedIngredientsController(IChefGoldenPantryPickedIngredientsManager ingredientsManager, IChefPickedIngredientsPresenter pickedIngredientsPresenter, ChefEventAggregator chefEventAggregator, IChefGoldenPantryDataProvider goldenPantryDataProvider, IRewardsManager rewardsManager, IOverlayFactory overlayFactory, IChefPantryPassCheckoutAnimator checkoutAnimator, IChefNavigationService navigationService, ChefSession chefSession, Func<ContainerNode, IChefPickedIngredientsComponent> pickedIngredientsComponentFactory, IGoldenPantryPopupsOpener goldenPantryPopupsOpener, IRequestCollectPantryPassesIngredientsCommand collectCommand)
        {
            _ingredientsManager = ingredientsManager;
            _chefEventAggregator = chefEventAggregator;
            _goldenPantryDataProvider = goldenPantryDataProvider;
            _overlayFactory = overlayFactory;
            _rewardsManager = rewardsManager;
            _checkoutAnimator = checkoutAnimator;
            _navigationService = navigationService;
            _chefSession = chefSession;
            _pickedIngredientsComponentFactory = pickedIngredientsComponentFactory;
            _goldenPantryPopupsOpener = goldenPantryPopupsOpener;
            _collectCommand = collectCommand;
            _pickedIngredientsPresenter = pickedIngredientsPresenter;
        }

        protected override void OnInitialize()
        {
            PickedIngredientsComponent = _pickedIngredientsComponentFactory(Canvas);
            _pickedIngredientsPresenter.SetupView(Canvas);
            _pantryPassExpirationCountdown = new Countdown(Canvas.GetFramePulse(), 1000f, 1000f);
        }

        protected override void OnStart()
        {
            _ingredientsManager.PickedIngredientAmountIncreased += OnPickedIngredientAmountIncreased;
            _ingredientsManager.PickedIngredientAmountDecreased += OnPickedIngredientAmountDecreased;
            _ingredientsManager.PickedIngredientsRemoved += OnPickedIngredientsRemoved;
            _chefEventAggregator.GoldenPantryGlassTableIngredientsScrollStarted.Subscribe(OnGlassTableIngredientsScrollStarted);
            _chefEventAggregator.GoldenPantryGlassTableIngredientsScrollFinished.Subscribe(OnGlassTableIngredientsScrollFinished);
            PickedIngredientsComponent.CheckoutButtonClicked += OnCheckoutButtonClicked;
            _pantryPassExpirationCountdown.Stopped += OnPantryPassExpirationCountdownStopped;
            
            // Sets the total before the timer starts. SetupPantryPassPicksTotal also resets the
            // panel to zero picked, so the display begins at "0/total".
            UpdateTotalPicks();
            StartPantryPassExpirationTimer();
        }

        protected override void OnStop()
        {
            _ingredientsManager.PickedIngredientAmountIncreased -= OnPickedIngredientAmountIncreased;
            _ingredientsManager.PickedIngredientAmountDecreased -= OnPickedIngredientAmountDecreased;
            _ingredientsManager.PickedIngredientsRemoved -= OnPickedIngredientsRemoved;
            _chefEventAggregator.GoldenPantryGlassTableIngredientsScrollStarted.Unsubscribe(OnGlassTableIngredientsScrollStarted);
            _chefEventAggregator.GoldenPantryGlassTableIngredientsScrollFinished.Unsubscribe(OnGlassTableIngredientsScrollFinished);
            PickedIngredientsComponent.CheckoutButtonClicked -= OnCheckoutButtonClicked;
            _pantryPassExpirationCountdown.Stopped -= OnPantryPassExpirationCountdownStopped;
            
            // Runs after every handler above has been detached, so any removal events it raises do
            // not reach this controller.
            _ingredientsManager.ClearIngredients();
        }

        /// <summary>
        /// The single entry point that starts the countdown, used by StartPantryPassExpirationTimer
        /// when starting and when restarting after expiration.
        /// </summary>
        protected void StartExpirationTimer(DateTime endTime)
        {
            _pantryPassExpirationCountdown.Start(endTime);
        }

        protected override void OnDispose()
        {
            _pickedIngredientsPresenter.Dispose();
            _pantryPassExpirationCountdown.Dispose();
        }

        /// <summary>
        /// The counters are refreshed synchronously before any animation is awaited. A PickedAmount
        /// of 1 means this is the ingredient's first pick, so it is added to the view. A higher
        /// amount, such as 3, means it is already shown and only its count changes.
        /// </summary>
        private async void OnPickedIngredientAmountIncreased(PickedIngredientModel pickedIngredient)
        {
            UpdatePickedAmount();

            if (pickedIngredient.PickedAmount > 1)
            {
                await _pickedIngredientsPresenter.ChangeIngredientCountAsync(pickedIngredient);
            }
            else
            {
                await _pickedIngredientsPresenter.AddIngredientAsync(pickedIngredient);
            }
        }

        /// <summary>
        /// When the amount drops to 0 the ingredient leaves the view. For example, going from 2 to
        /// 1 only updates the shown count.
        /// </summary>
        private async void OnPickedIngredientAmountDecreased(PickedIngredientModel pickedIngredient)
        {
            UpdatePickedAmount();

            if (pickedIngredient.PickedAmount == 0)
            {
                await RemoveIngredientAsync(pickedIngredient);
            }
            else
            {
                await _pickedIngredientsPresenter.ChangeIngredientCountAsync(pickedIngredient);
            }
        }

        /// <summary>
        /// The counter is refreshed once for the whole batch. The removals are then awaited one
        /// after another, not in parallel.
        /// </summary>
        private async void OnPickedIngredientsRemoved(IEnumerable<PickedIngredientModel> pickedIngredients)
        {
            UpdatePickedAmount();

            foreach (var ingredient in pickedIngredients)
            {
                await RemoveIngredientAsync(ingredient);
            }
        }
        
        private Task RemoveIngredientAsync(PickedIngredientModel pickedIngredient)
        {
            return  _pickedIngredientsPresenter.RemoveIngredientAsync(pickedIngredient);
        }

        /// <summary>
        /// The child view context is disposed when the method ends, after the result has been
        /// processed. The invisible overlay stays up from the scroll wait until the confirmation
        /// popup returns.
        /// </summary>
        private async void OnCheckoutButtonClicked()
        {
            using var childContext = ViewContext.CreateChild();

            IOperationResult<GoldenPantryPopupConfirmationResult> confirmationResult;

            using (_overlayFactory.Show(childContext, OverlaySettings.InvisibleOverlay))
            {
                await WaitForGlassTableScrollFinishedAsync();

                // Stops early if the animator cannot be prepared or the controller is stopping.
                // The using blocks then dispose the overlay and the child context, and no rollback
                // is needed because nothing has been animated yet.
                if (!await _checkoutAnimator.InitializeAsync(_pickedIngredientsPresenter.GetFlyingIngredientsData(),
                        StopToken) || StopToken.IsCancellationRequested)
                {
                    return;
                }

                // Raised only after the animator has initialized successfully, so listeners never
                // see a checkout start that immediately aborts.
                _chefEventAggregator.PantryPassCheckoutStarted.Raise();

                await AnimateCheckoutPrepareAsync();

                confirmationResult = await _goldenPantryPopupsOpener.OpenPicksConfirmationPopupAsync(this,
                    childContext, _ingredientsManager.Ingredients, StopToken);
            }

            // Handled outside the overlay block. Every path that reaches here has assigned
            // confirmationResult, because the early return leaves the method.
            if (IsControllerAlive)
            {
                await ProcessOpenPicksResultAsync(confirmationResult, childContext);
            }
        }

        private async Task ProcessOpenPicksResultAsync(IOperationResult<GoldenPantryPopupConfirmationResult> result, IViewContext viewContext)
        {
            // An incomplete popup result only tears down the animator. The prepare animation is
            // not rolled back here.
            if (!result.IsCompleted)
            {
                _checkoutAnimator.Deinitialize();

                return;
            }

            switch (result.Result)
            {
                case GoldenPantryPopupConfirmationResult.Confirmed:
                {
                    // If the user confirms with zero picks, nothing is sent to the server: the
                    // page is asked to close through a bubbling event.
                    if (_ingredientsManager.PickedAmount == 0)
                    {
                        _checkoutAnimator.Deinitialize();
                        DispatchBubblingEvent(ChefGoldenPantryRequestClosePageEvent.Default);

                        return;
                    }

                    using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
                    {
                        // Pausing keeps expiration from firing while the collect request is in
                        // flight. On success the countdown stays paused while the view navigates
                        // away.
                        _pantryPassExpirationCountdown.Pause();
    
                        if (await _collectCommand.ExecuteAsync(_ingredientsManager.Ingredients, viewContext, StopToken) ==
                            ChefApiCommandResult.Succeed)
                        {
                            if (_goldenPantryDataProvider.CurrentPantryPass is ChefPantryPassBenefitModel pantryPass)
                            {
                                // When the current pass is no longer active, the tooltip counter
                                // stored for that pass id is reset before the rewards are claimed.
                                if (!pantryPass.IsActive)
                                {
                                    _goldenPantryDataProvider.PantryPassTooltipsShowsCounter.ResetCounts(pantryPass.Id);
                                }

                                _rewardsManager.ClaimAll(RewardEvent.PantryPassBenefitReady);
                            }

                            // In a PantryPassOnly session the whole chef feature closes. Otherwise
                            // the main page is opened.
                            if (_chefSession.Functionality == FunctionalityType.PantryPassOnly)
                            {
                                _navigationService.CloseChef();

                                return;
                            }

                            _navigationService.NavigateToPage(ChefPage.Main);
                            return;
                        }

                        // On a failed collection the timer resumes and the checkout animation rolls
                        // back, so the checkout button is shown again.
                        _pantryPassExpirationCountdown.Resume();
                        await AnimateCheckoutRollbackAsync();
                        _checkoutAnimator.Deinitialize();
                    }

                    break;
                }
                case GoldenPantryPopupConfirmationResult.Canceled:
                {
                    // A cancel rolls back under an invisible overlay until the animations and the
                    // animator teardown finish.
                    using (_overlayFactory.Show(viewContext, OverlaySettings.InvisibleOverlay))
                    {
                        await AnimateCheckoutRollbackAsync();
                        _checkoutAnimator.Deinitialize();
                    }

                    break;
                }
                case GoldenPantryPopupConfirmationResult.PantryPassExpired:
                {
                    // Unlike the other cases, this one shows no overlay and does not play the
                    // animator's rollback; it goes straight to the expired-pass sequence.
                    await AnimateCheckoutRollbackOnPantryPassExpiredAsync();

                    break;
                }
            }
        }

        /// <summary>
        /// While the table is scrolling, this returns a task that completes on the next
        /// ScrollFinished event, subscribing and unsubscribing through the aggregator. Otherwise it
        /// completes at once.
        /// </summary>
        private Task WaitForGlassTableScrollFinishedAsync()
        {
            if (_isGlassTableIngredientsScrolling)
            {
                return TaskUtils.FromEvent(
                        a => { _chefEventAggregator.GoldenPantryGlassTableIngredientsScrollFinished.Subscribe(a); },
                        a => { _chefEventAggregator.GoldenPantryGlassTableIngredientsScrollFinished.Unsubscribe(a); },
                        default);
            }

            return Task.CompletedTask;
        }

        private Task AnimateCheckoutPrepareAsync()
        {
            // The button hide, the presenter's pre-flight animation and the animator's move to the
            // basket placeholder run at the same time. The task finishes when all three are done.
            return Task.WhenAll(
                PickedIngredientsComponent.HideCheckoutButtonAsync(),
                _pickedIngredientsPresenter.AnimateIngredientsBeforeFlyingAsync(),
                _checkoutAnimator.AnimatePrepareAsync(PickedIngredientsComponent.BasketPlaceholder)
            );
        }

        private async Task AnimateCheckoutRollbackAsync()
        {
            // The rollback runs in sequence: the animator first, then the presenter's ingredients,
            // and the checkout button reappears last.
            await _checkoutAnimator.AnimateRollbackAsync();
            await _pickedIngredientsPresenter.AnimateIngredientsCheckoutRollbackAsync();

            await PickedIngredientsComponent.ShowCheckoutButtonAsync();
        }

        private Task AnimateCheckoutRollbackOnPantryPassExpiredAsync()
        {
            // Runs as a Flow bound to StopToken: the animator is torn down first, then the
            // presenter fades out, then the checkout button is shown again.
            return new Flow(StopToken)
                .WithVoid(() => { _checkoutAnimator.Deinitialize(); })
                .WithTask(_pickedIngredientsPresenter.HideFadeAsync)
                .WithTask(PickedIngredientsComponent.ShowCheckoutButtonAsync)
                .Run();
        }

        /// <summary>
        /// Waits for the expiration popup in a child context, then stops if the controller died
        /// meanwhile. If the data provider still reports picks, the confirmation popup is asked to
        /// close, the picks are cleared, the total is reset and the timer restarts at
        /// NextPantryPassEndDate. Otherwise the animator is torn down and the view moves to the
        /// pantry page.
        /// </summary>
        private async void OnPantryPassExpirationCountdownStopped(TimeSpan _)
        {
            await ViewContext.ExecuteInChildAsync(vc => _goldenPantryPopupsOpener.OpenPantryPassExpirationPopupAsync(this, vc, StopToken));

            if (IsControllerDead)
            {
                return;
            }

            if (_goldenPantryDataProvider.Model.TotalPicks > 0)
            {
                _chefEventAggregator.GoldenPantryPickConfirmationCloseRequested.Raise();
                _ingredientsManager.ClearIngredients();
                UpdateTotalPicks();
                StartPantryPassExpirationTimer();
            }
            else
            {
                _checkoutAnimator.Deinitialize();
                _navigationService.NavigateToPage(ChefPage.Pantry);
            }
        }

        private void UpdatePickedAmount()
        {
            // Reads the count from the ingredients manager, so the panel always reflects the
            // manager's state and not the event arguments.
            PickedIngredientsComponent.UpdatePickedAmount(_ingredientsManager.PickedAmount);
        }

        private void OnGlassTableIngredientsScrollStarted()
        {
            _isGlassTableIngredientsScrolling = true;
        }

        private void OnGlassTableIngredientsScrollFinished()
        {
            _isGlassTableIngredientsScrolling = false;
        }
        
        private void UpdateTotalPicks()
        {
            PickedIngredientsComponent.SetupPantryPassPicksTotal(_goldenPantryDataProvider.Model.TotalPicks);
        }
        
        private void StartPantryPassExpirationTimer()
        {
            StartExpirationTimer(_goldenPantryDataProvider.Model.NextPantryPassEndDate);
        }
    }
}
