/*
 * Runs the powerup store gift tutorial. OnStart sends an impression event, loads two stars views
 * and the popup together, then the animation config, then the configured number of coin views, and
 * finally shows the popup. Pressing collect awaits CompleteStepAndWaitRewardAsync, plays the coin
 * animation while claiming the gift rewards, hides the popup and completes the controller. A
 * liveness check follows each await because the controller may be stopped in the meantime. OnStop
 * disposes every view and clears the aggregator's StorePowerupGiftRewardReceived.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;
using BB.Features.Rewards;
using BB.Features.Tutorial;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;
using TransactionsFacade = BB.UnitOfWork.TransactionsFacade;

namespace BB.Features.Ftue.PowerupStore
{
    internal partial class FtuePowerupsTabTutorialPopupController : ControllerWithResultBase
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITutorialFacade _tutorialFacade;
        private readonly IRewardsManager _rewardsManager;
        private readonly IFtueAnalytics _ftueAnalytics;
        private readonly IFtueResourcesPathResolver _resourcesPathResolver;
        private readonly IFtuePowerupTriggerResolver _powerupTriggerResolver;
        private readonly IFtueCollectCoinsAnimator _coinsAnimator;
        private readonly IFtuePowerupsTabTutorialViewsFactory _ftuePowerupsTabTutorialViewsFactory;
        private readonly IResourceConfigLoader _configLoader;
        private readonly IOverlayFactory _overlayFactory;
        private readonly FtueEventAggregator _eventAggregator;

        /// <summary>
        /// These five fields are filled in order during OnStart; any that are still null when
        /// OnStop runs stay unset.
        /// </summary>
        private FtuePowerupsTabCoinsAnimationConfig _coinsAnimationConfig;
        private IFtuePowerupsTabTutorialPopup _popup;
        private IReadOnlyList<IFtuePowerupsCoinView> _coinViews;
        private IFtuePowerupsStarsView _starsFromView;
        private IFtuePowerupsStarsView _starsToView;

        public FtuePowerupsTabTutorialPopupController(
            IShowPopupCommand showPopupCommand,
            ITutorialFacade tutorialFacade,
            IRewardsManager rewardsManager,
            IFtueAnalytics ftueAnalytics,
            IFtueResourcesPathResolver resourcesPathResolver,
            IFtuePowerupTriggerResolver powerupTriggerResolver,
            IFtueCollectCoinsAnimator coinsAnimator,
            IFtuePowerupsTabTutorialViewsFactory ftuePowerupsTabTutorialViewsFactory,
            IResourceConfigLoader configLoader,
            IOverlayFactory overlayFactory,
            FtueEventAggregator eventAggregator
        )
        {
            _showPopupCommand = showPopupCommand;
            _tutorialFacade = tutorialFacade;
            _rewardsManager = rewardsManager;
            _ftueAnalytics = ftueAnalytics;
            _resourcesPathResolver = resourcesPathResolver;
            _powerupTriggerResolver = powerupTriggerResolver;
            _coinsAnimator = coinsAnimator;
            _ftuePowerupsTabTutorialViewsFactory = ftuePowerupsTabTutorialViewsFactory;
            _configLoader = configLoader;
            _overlayFactory = overlayFactory;
            _eventAggregator = eventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // do nothing
        }

        protected override async void OnStart()
        {
            // The label comes from the trigger resolver at the moment of the impression.
            _ftueAnalytics.SendPowerupStoreFreeCoinsGiftTooltipImpression(_powerupTriggerResolver.GePowerupTrigger().Name);

            // The two stars views and the popup are requested together as one operation; if it is
            // cancelled, none of the fields below are set.
            var starsViews = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _ftuePowerupsTabTutorialViewsFactory.CreateStarsAsync(StopToken),
                () => _ftuePowerupsTabTutorialViewsFactory.CreateStarsAsync(StopToken),
                () => _ftuePowerupsTabTutorialViewsFactory.CreatePopupAsync(StopToken),
                StopToken
            );

            // An early exit completes the controller with no result, so its owner is not left
            // waiting.
            if (starsViews.IsCancelled || IsControllerDead)
            {
                Complete(Unit.Nothing);
                return;
            }

            // Item1 becomes the stars at the popup's coin placeholder, and Item2 becomes the stars
            // at the coins widget.
            _starsFromView = starsViews.Result.Item1;
            _starsToView = starsViews.Result.Item2;
            _popup = starsViews.Result.Item3;
            // This subscription is removed on the first click or in OnStop, whichever comes first.
            _popup.CollectButtonClicked += OnCollectButtonClicked;

            var coinsAnimationConfig = await _configLoader.GetConfigAsync<FtuePowerupsTabCoinsAnimationConfig>(
                _resourcesPathResolver.GetStorePowerupTutorialConfigPath(),
                StopToken
            );

            if (coinsAnimationConfig.IsCancelled || IsControllerDead)
            {
                Complete(Unit.Nothing);
                return;
            }

            _coinsAnimationConfig = coinsAnimationConfig.Result;

            // The config's flyCoinsCount sets the count; with zero, the animation has no coins, so
            // the widget collect and destination stars never play.
            var coinsResult = await _ftuePowerupsTabTutorialViewsFactory.CreateCoinsAsync(
                _coinsAnimationConfig.flyCoinsCount,
                StopToken
            );

            // Unlike the earlier exits, this branch does not call Complete; it only disposes the
            // coin result.
            if (coinsResult.IsCancelled || IsControllerDead)
            {
                coinsResult.DisposeIfCompleted();
                return;
            }

            _coinViews = coinsResult.Result;

            // ShowingBehaviors.Null is passed as the showing behavior.
            await _showPopupCommand.ShowPopupAsync(
                _popup,
                ViewContext,
                StopToken,
                ShowingBehaviors.Null
            );
        }

        protected override void OnStop()
        {
            // The popup is unsubscribed before it is disposed, and the field is nulled so a second
            // pass skips this block.
            if (_popup != null)
            {
                _popup.CollectButtonClicked -= OnCollectButtonClicked;
                _popup.Dispose();
                _popup = null;
            }

            _coinViews.DisposeAll();
            _starsFromView.DisposeIfNotNull();
            _starsToView.DisposeIfNotNull();
            _eventAggregator.StorePowerupGiftRewardReceived.Clear();
        }

        protected override void OnDispose()
        {
            // do nothing
        }

        private async void OnCollectButtonClicked()
        {
            // Unsubscribing first means extra clicks during the awaits below cannot start a second
            // collect.
            _popup.CollectButtonClicked -= OnCollectButtonClicked;
            _ftueAnalytics.SendPowerupStoreFreeCoinsGiftTooltipClick(_powerupTriggerResolver.GePowerupTrigger().Name);

            var completeStepResult = await CompleteStepAndWaitRewardAsync();

            // The dead check comes first: a stopped controller completes without hiding, while a
            // cancelled step below still hides the popup before completing.
            if (IsControllerDead)
            {
                Complete(Unit.Nothing);
                return;
            }

            if (completeStepResult.IsCancelled)
            {
                await _popup.HideAsync();
                Complete(Unit.Nothing);
                return;
            }

            // The popup stays visible while the coins fly and is hidden only after the animation
            // ends.
            await RunAnimationAsync();

            if (IsControllerDead)
            {
                Complete(Unit.Nothing);
                return;
            }

            await _popup.HideAsync();
            Complete(Unit.Nothing);
        }

        private async Task RunAnimationAsync()
        {
            // The registration is disposed whenever this method exits, including the early return
            // below.
            using var animatorDisposable = await _coinsAnimator.RegisterAnimationAsync(
                _coinViews,
                _starsFromView,
                _starsToView,
                _popup.CoinsPlaceholder,
                _coinsAnimationConfig.flyDelayMs,
                ViewContext,
                StopToken
            );

            if (IsControllerDead)
            {
                return;
            }

            // Registration comes before ClaimAll, so the animator is already registered when the
            // rewards are claimed; awaiting Result then waits for the widget animation.
            _popup.PlayClickSound();
            _rewardsManager.ClaimAll(RewardEvent.FtueStorePowerupTutorialCompletionGift);
            await _coinsAnimator.Result;
        }
    }
}
