/*
 * Runs the main screen of the chef popup. It subscribes to dish change, main menu ready and
 * category closed events while started. It opens the kitchen when a dish is chosen on the main
 * page. It plays the extra dish reward animation either after the menu is ready or when the
 * cooking flow asks for it. ChefSession is the shared state: current dish, dish source and the
 * reward request flags. The shared SelectDishLocker blocks dish selection while a transition or
 * reward animation runs. OnInitialize publishes a delegate through the cooking flow data holder,
 * and OnDispose withdraws it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main.Common;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.Infrastructure;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Main.TiersButton;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Chef.Popup.Main
{
    internal class ChefMainPageController : ControllerBase
    {
        private readonly ChefSession _chefSession;
        private readonly ChefMainPageParameters _parameters;
        private readonly IChefMainPageControllersInitializer _chefMainPageControllersInitializer;
        private readonly IChefMainPagePlaceholderResolver _placeholderResolver;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly IChefPantryButtonPresenter _pantryButtonPresenter;
        private readonly IChefTiersButtonPresenter _tiersButtonPresenter;
        /// <summary>
        /// Cancelled when the kitchen opens or a category closes, which stops an extra dish reward
        /// animation that is running; its token is given only to the animation step.
        /// </summary>
        private readonly RepeatableCancellationTokenSource _extraDishRewardAnimationCts = new RepeatableCancellationTokenSource();
        private readonly IChefMainPage _page;
        private readonly IChefCookingFlowDataHolder _chefCookingFlowDataHolder;
        private readonly IChefDataUpdateService _chefDataUpdateService;

        /// <summary>
        /// Captured on each start, so OnMainMenuReady acts on whether the cooking flow was running
        /// when the controller started, not when the menu became ready.
        /// </summary>
        private bool _isInitializedWhileCookingFlow;


        public ChefMainPageController(
            ChefSession chefSession,
            Parameters parameters,
            IChefMainPageControllersInitializer chefMainPageControllersInitializer,
            IChefMainPagePlaceholderResolver placeholderResolver,
            IChefNavigationHolder navigationHolder,
            ChefEventAggregator chefEventAggregator,
            IChefPantryButtonPresenter pantryButtonPresenter,
            IChefTiersButtonPresenter tiersButtonPresenter,
            IChefCookingFlowDataHolder chefCookingFlowDataHolder,
            IChefDataUpdateService chefDataUpdateService)
        {
            _chefSession = chefSession;
            _parameters = parameters;
            _page = parameters.Page;
            _chefMainPageControllersInitializer = chefMainPageControllersInitializer;
            _placeholderResolver = placeholderResolver;
            _navigationHolder = navigationHolder;
            _chefEventAggregator = chefEventAggregator;
            _pantryButtonPresenter = pantryButtonPresenter;
            _tiersButtonPresenter = tiersButtonPresenter;
            _chefCookingFlowDataHolder = chefCookingFlowDataHolder;
            _chefDataUpdateService = chefDataUpdateService;
        }

        protected override void OnInitialize()
        {
            // The placeholder resolver must be initialized with this canvas before the child
            // controllers are set up, because they may resolve placeholders from it.
            _placeholderResolver.Initialize(Canvas);
            _chefMainPageControllersInitializer.Initialize(this, _chefSession.Id, Canvas, _parameters);
            // Lets the cooking flow close the kitchen and play the reward through this controller;
            // the delegate is cleared in OnDispose.
            _chefCookingFlowDataHolder.CloseKitchenAndPlayExtraDishRewardAnimations = CloseKitchenAndPlayExtraDishRewardAnimationsAsync;
        }

        protected override void OnStart()
        {
            _isInitializedWhileCookingFlow = _chefSession.IsCookingFlowInProgress;

            _chefEventAggregator.DishChangeRequested.Subscribe(OnDishChangeRequested);
            _chefEventAggregator.MainMenuReady.Subscribe(OnMainMenuReady);
            _chefEventAggregator.CategoryClosed.Subscribe(OnCategoryClosed);

            InitializeNavigationButton(_pantryButtonPresenter);
            InitializeNavigationButton(_tiersButtonPresenter);

            // On the first navigation the page keeps its initial state; on any later start while
            // on Main, the current dish is cleared and both nodes are reset.
            if (_navigationHolder.CurrentPage == ChefPage.Main && !_navigationHolder.IsFirstNavigation)
            {
                OpenMainPage();
            }
        }

        protected override void OnStop()
        {
            _chefEventAggregator.DishChangeRequested.Unsubscribe(OnDishChangeRequested);
            _chefEventAggregator.MainMenuReady.Unsubscribe(OnMainMenuReady);
            _chefEventAggregator.CategoryClosed.Unsubscribe(OnCategoryClosed);

            // Both presenters were started in OnStart through InitializeNavigationButton, so each
            // start is matched by a stop here.
            _pantryButtonPresenter.Stop();
            _tiersButtonPresenter.Stop();
        }

        protected override void OnDispose()
        {
            _placeholderResolver.Deinitialize();
            _chefCookingFlowDataHolder.CloseKitchenAndPlayExtraDishRewardAnimations = null;
        }

        private void OpenMainPage()
        {
            // The lock is held only for the synchronous reset, which blocks dish selection during
            // it.
            using (_parameters.SelectDishLocker.Lock())
            {
                _chefSession.CurrentDish = null;
                _page.GoToMain();
            }
        }

        private void OnDishChangeRequested(DishClickedEvent e)
        {
            ChangeDish(e.Dish, e.Source);
        }

        private void ChangeDish(DishModel dish, ChefDishOpenSource source = ChefDishOpenSource.RoomTip)
        {
            // Requests that arrive while the kitchen, or any page other than Main, is current are
            // ignored.
            if (_navigationHolder.CurrentPage == ChefPage.Main)
            {
                _chefSession.CurrentDish = dish;
                _chefSession.DishSource = source;
                RunOpenKitchenTransition();
            }
        }

        /// <summary>
        /// async void, so ChangeDish returns at once. The using block spans the await, so dish
        /// selection stays locked until both kitchen animations and KitchenOpened have completed.
        /// </summary>
        private async void RunOpenKitchenTransition()
        {
            // we don't allow any extra dish animation when the kitchen screen is already present
            _extraDishRewardAnimationCts.Cancel();

            using (_parameters.SelectDishLocker.Lock())
            {
                // The page is marked as Kitchen before the animation, so a second ChangeDish
                // during the transition is ignored and back presses close the kitchen.
                _navigationHolder.SetCurrent(ChefPage.Kitchen);

                _chefEventAggregator.KitchenOpening.Raise();
                await GoToKitchenAsync();

                _chefEventAggregator.KitchenOpened.Raise();
            }
        }

        private Task GoToKitchenAsync()
        {
            // The dish type depends on CurrentDish, which ChangeDish sets just before this call.
            ChefDishType dishType = _chefSession.CurrentDish.IsSpecial() ? ChefDishType.Special : ChefDishType.Regular;
            return _page.GoToKitchenAsync(dishType);
        }


        /// <summary>
        /// Example: started during the cooking flow with a reward due, the reward plays with dish
        /// selection locked and is awaited through the list. Started outside the flow with a reward
        /// due, it plays without the lock and is awaited directly. Either way the cyclic tier
        /// animation resumes last.
        /// </summary>
        private async void OnMainMenuReady()
        {
            List<Task> animations = new List<Task>();
            await _pantryButtonPresenter.RunAnimationsAsync();

            // The controller may have stopped while the pantry animations ran, so nothing else
            // runs on a dead controller.
            if (IsControllerDead)
                return;

            if (_isInitializedWhileCookingFlow)
            {
                _pantryButtonPresenter.ActualizeIcons();

                if (_chefSession.ShouldPlayExtraDishRewardAnimation)
                {
                    animations.Add(PlayExtraDishRewardAnimationsAsync(true));
                }
                else
                {
                    // No reward to play, so the request is cleared here and only a pending tier
                    // unlock runs.
                    _chefSession.ExtraDishRewardAnimationRequested = false;
                    animations.Add(_tiersButtonPresenter.UnlockTierIfNeededAsync());
                }
            }
            else if (_chefSession.ShouldPlayExtraDishRewardAnimation)
            {
                await PlayExtraDishRewardAnimationsAsync(false);
            }

            await Task.WhenAll(animations);
            _tiersButtonPresenter.ResumeCyclicAnimation();
        }

        // NOTE: we need to play the animation in both cases
        // - when the popup's main/ aquarium screen is currently open 
        // - when the popup is closed (when the popup reopens)
        // NOTE: A Loot & XP roll can be delayed for some time (in case the app is opened with a loss of connection). We need to wait for it because the new Kitchen item can be received only when the process is completed.
        private async Task PlayExtraDishRewardAnimationsAsync(bool shouldLockDishSelection)
        {
            // Stays null when shouldLockDishSelection is false, because the lock step is then
            // skipped.
            IDisposable? dishLockerDisposable = null;
            try
            {
            // The Flow runs its steps in order under StopToken. It waits for any active data
            // update, optionally locks selection, announces the start, unlocks a tier if needed
            // and plays the animation. It clears ExtraDishRewardAnimationRequested only after
            // that.
            await new Flow(StopToken, nameof(PlayExtraDishRewardAnimationsAsync))

                .WithTask(() => _chefDataUpdateService.WaitForActiveUpdateCompletedAsync())

                // avoid an ability to reopen the kitchen screen again until the animation is over
                .WithVoid(() => { dishLockerDisposable = _parameters.SelectDishLocker.Lock(); },
                    condition: shouldLockDishSelection)

                // notify the page to reopen the main screen again
                .WithVoid(() => { _chefEventAggregator.ExtraDishRewardAnimationStarted.Raise(); })

                .WithTask(_tiersButtonPresenter.UnlockTierIfNeededAsync)

                .WithTask(() => _chefEventAggregator.PlayExtraDishRewardAnimation.RaiseAsync(_extraDishRewardAnimationCts.Token).WithFastCancellationSafe(_extraDishRewardAnimationCts.Token))

                .WithVoid(() => { _chefSession.ExtraDishRewardAnimationRequested = false; })
                .Run();
            }
            finally
            {
                // The lock is released even if the flow throws or is cancelled.
                dishLockerDisposable.DisposeIfNotNull();
            }

            // After a stop during the flow, the light swipe is skipped.
            if (IsControllerDead)
                return;

            // The swipe count is the number of dishes in the current category that
            // ChefDisplayHelper picks for a light swipe.
            var dishesForLightSwipe = ChefDisplayHelper.GetDishesForLightSwipe(_chefSession.CurrentCategory.Dishes);
            var dishesCount = dishesForLightSwipe.Length;

            await _tiersButtonPresenter.AnimateLightSwipeAsync(dishesCount);
        }

        // NOTE: method is used when something was baked and needs to be let the player to see the reward animation
        // as a result we need to start the extra dish reward animation after the aquarium (kitchen more precisely) is closed
        private Task CloseKitchenAndPlayExtraDishRewardAnimationsAsync()
        {
            // The start event is raised before the data wait, and the kitchen close is requested
            // only after the update has completed. The reward then plays with dish selection
            // locked.
            return new Flow(StopToken, nameof(CloseKitchenAndPlayExtraDishRewardAnimationsAsync))
                .WithVoid(() => { _chefEventAggregator.ExtraDishRewardAnimationStarted.Raise(); })
                .WithTask(() => _chefDataUpdateService.WaitForActiveUpdateCompletedAsync())
                .WithVoid(() => { _chefEventAggregator.KitchenCloseRequested.Raise(); })
                .WithTask(() => _tiersButtonPresenter.UnlockTierIfNeededAsync())
                .WithTask(() => PlayExtraDishRewardAnimationsAsync(true))
                .Run();
        }

        /// <summary>
        /// Initialize, SetupView and Start must run in this order for each presenter; OnStop calls
        /// only Stop.
        /// </summary>
        private void InitializeNavigationButton(IChefNavigationButtonPresenter navigationPresenter)
        {
            navigationPresenter.Initialize(this);
            navigationPresenter.SetupView(Canvas);
            navigationPresenter.Start();
        }

        private void OnCategoryClosed()
        {
            // decline the animation if the Category (with possibility that new DishInCookingData is appeared there) was closed
            _extraDishRewardAnimationCts.Cancel();
        }

        /// <summary>
        /// Adds the page the controller animates; ChefMainAndKitchenPageController passes the
        /// combined page's MainPage here.
        /// </summary>
        public class Parameters : ChefMainPageParameters
        {
            public readonly IChefMainPage Page;

            public Parameters(ISelectDishLocker selectDishLocker, IChefMainPage page) : base(selectDishLocker)
            {
                Page = page;
            }
        }
    }
}
