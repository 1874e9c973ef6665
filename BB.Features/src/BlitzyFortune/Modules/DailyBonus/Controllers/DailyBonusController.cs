/*
 * Runs the daily bonus popup from creation to disposal and completes with no value once its flow
 * ends. Initialization creates the popup, reads its frame pulse and config, and builds the coin
 * and credit fly-item views. Starting shows the popup over a fade overlay and waits a configured
 * delay. It then claims both rewards while the fly animations are registered, and hides the popup.
 * Stopping detaches the popup from the canvas, and disposal releases every view. All waits run on
 * the popup's frame pulse and the stop token.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Common;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Communication.Model;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.Animations;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView;
using BB.Features.Composition.Infra;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Controllers
{
    internal class DailyBonusController : ControllerWithResultBase<Unit>
    {
        private readonly DailyBonusModel _dailyBonusModel;
        private readonly IDailyBonusViewFactory _dailyBonusViewFactory;
        private readonly IRewardsManager _rewardsManager;
        private readonly ICollectCreditsCoinsAnimator _collectCreditsCoinsAnimator;
        private readonly IOverlayFactory _overlayFactory;

        private IDailyBonusView _dailyBonusView;
        private IFlyItemView[] _coinsFlyItemsViews;
        private IFlyItemView[] _creditsFlyItemsViews;
        private DailyBonusViewConfig _dailyBonusConfig;
        /// <summary>
        /// Frame pulse of the popup content. WaitAsync depends on it, so it must be set in
        /// OnInitialize before OnStart runs.
        /// </summary>
        private IFramePulse _framePulse;

        public DailyBonusController(
            IBlitzyFortuneContext blitzyFortuneContext,
            IDailyBonusViewFactory dailyBonusViewFactory,
            IRewardsManager rewardsManager,
            ICollectCreditsCoinsAnimator collectCreditsCoinsAnimator,
            IOverlayFactory overlayFactory)
        {
            // Amounts are read from the open state at construction and shown unchanged when the
            // popup appears.
            _dailyBonusModel = blitzyFortuneContext.OpenState.DailyBonusModel;
            _dailyBonusViewFactory = dailyBonusViewFactory;
            _rewardsManager = rewardsManager;
            _collectCreditsCoinsAnimator = collectCreditsCoinsAnimator;
            _overlayFactory = overlayFactory;
        }

        protected override void OnInitialize()
        {
            _dailyBonusView = _dailyBonusViewFactory.CreateDailyBonusView();
            _framePulse = _dailyBonusView.Content.GetFramePulse();
            _dailyBonusConfig = _dailyBonusViewFactory.CreateDailyBonusViewConfig();
            _coinsFlyItemsViews = _dailyBonusViewFactory.CreateFlyItemsViews<ICoinsFlyItemView>(_dailyBonusConfig.CoinsFlyItems);
            _creditsFlyItemsViews = _dailyBonusViewFactory.CreateFlyItemsViews<ICreditsFlyItemView>(_dailyBonusConfig.CreditsFlyItems);
        }

        protected override async void OnStart()
        {
            // The fade overlay stays up for the whole flow and is removed as the using block
            // exits, before the controller completes.
            using (_overlayFactory.Show(Canvas, OverlaySettings.DefaultFadeOverlay))
            {
                // Steps run strictly in order: attach and show the popup, wait, claim the rewards
                // with their animations, then hide the popup.
                await new Flow(StopToken, "Collect DailyBonus flow")
                    .WithVoid(() =>
                    {
                        Canvas.AddChildAsLast(_dailyBonusView);
                        _dailyBonusView.Show(_dailyBonusModel.Coins, _dailyBonusModel.Credits);
                    })
                    .WithTask(() => WaitAsync(_dailyBonusConfig.DelayBeforePlayCollectAnimationMs))
                    .WithTask(ClaimRewardsAsync)
                    .WithTask(_dailyBonusView.HideAsync)
                    .Run();   
            }
            
            // Runs only after the flow has finished and the overlay has been removed.
            Complete(Unit.Nothing);
        }
        
        protected override void OnStop()
        {
            // Only detaches the popup here; the view objects themselves are released in OnDispose.
            Canvas.RemoveChild(_dailyBonusView);
        }

        protected override void OnDispose()
        {
            _dailyBonusView.Dispose();
            // These arrays are created in OnInitialize, so disposal relies on initialization
            // having run.
            _creditsFlyItemsViews.ForEach(x => x.Dispose());
            _coinsFlyItemsViews.ForEach(x => x.Dispose());
        }

        private async Task ClaimRewardsAsync()
        {
            // Both animations are registered before any reward is claimed. The registrations are
            // held until the claims and the awaited animation results are done, then released in
            // reverse order.
            using (await _collectCreditsCoinsAnimator.RegisterCoinsAnimationAsync(_dailyBonusView, _coinsFlyItemsViews, _dailyBonusConfig, StopToken))
            using (await _collectCreditsCoinsAnimator.RegisterCreditsAnimationAsync(_dailyBonusView, _creditsFlyItemsViews, _dailyBonusConfig, StopToken))
            {
                await ClaimRewardsAndPlayCollectAnimationAsync();
            }
        }

        private async Task ClaimRewardsAndPlayCollectAnimationAsync()
        {
            // The config decides which reward is claimed first. A zero or negative
            // RewardsCollectDelayMs makes both claims happen back to back, because WaitAsync then
            // returns a completed task.
            if(_dailyBonusConfig.CollectCreditsFirst)
            {
                _rewardsManager.ClaimAll(RewardEvent.DailyCredits, RewardType.Credits, RewardCollectedDispatchingMode.ForType);
                await WaitAsync(_dailyBonusConfig.RewardsCollectDelayMs);
                _rewardsManager.ClaimAll(RewardEvent.DailyCoins, RewardType.Coins, RewardCollectedDispatchingMode.ForType);
            }
            else
            {
                _rewardsManager.ClaimAll(RewardEvent.DailyCoins, RewardType.Coins, RewardCollectedDispatchingMode.ForType);
                await WaitAsync(_dailyBonusConfig.RewardsCollectDelayMs);
                _rewardsManager.ClaimAll(RewardEvent.DailyCredits, RewardType.Credits, RewardCollectedDispatchingMode.ForType);
            }
            
            // If the controller died during the delay, the animation results are not awaited.
            if(IsControllerDead) return;
            // Waits for both widget animations together, with the wait tied to the stop token.
            await Task.WhenAll(_collectCreditsCoinsAnimator.CoinsAnimationResult, _collectCreditsCoinsAnimator.CreditsAnimationResult).WithFastCancellationSafe(StopToken);
        }

        /// <summary>
        /// Example: a duration of 0 or -100 returns a completed task without starting a timer. A
        /// duration of 500 waits 500 ms on the popup frame pulse and can be cut short by the stop
        /// token.
        /// </summary>
        private Task WaitAsync(int duration)
        {
            return duration > 0 ? MonosyneTimer.WaitSafeAsync(duration, _framePulse, StopToken) : Task.CompletedTask;
        }
    }
}
