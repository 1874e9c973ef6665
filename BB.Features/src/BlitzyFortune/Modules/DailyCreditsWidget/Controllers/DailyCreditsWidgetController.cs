/*
 * Controls the daily credits widget through the controller lifecycle. OnInitialize creates the
 * view and hands its show action to the animator, so the widget appears as part of the final
 * milestone summary banner animations. OnStart subscribes to the final milestone wheel event, adds
 * the view to the canvas and registers it for highlighting. OnStop undoes those three steps, and
 * OnDispose releases the view. When the final milestone wheel is collected, the reward's
 * expiration days become the widget's countdown.
 */
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Common;
using BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Views;
using BB.Features.BlitzyFortune.Views;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using JetBrains.Annotations;

namespace BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Controllers
{
    internal class DailyCreditsWidgetController : ControllerBase
    {
        private readonly IDailyCreditsWidgetViewFactory _dailyCreditsWidgetViewFactory;
        private readonly IBlitzyFortuneSceneHighlighter _highlighter;
        private readonly IBlitzyFortuneAnimator _blitzyFortuneAnimator;
        private readonly BlitzyFortuneEventAggregator _blitzyFortuneEventAggregator;

        /// <summary>
        /// Created in OnInitialize; OnStart, OnStop and OnDispose all assume it is already set.
        /// </summary>
        private IDailyCreditsWidgetView _dailyCreditsWidgetView;

        public DailyCreditsWidgetController(IDailyCreditsWidgetViewFactory dailyCreditsWidgetViewFactory, 
                                            IBlitzyFortuneSceneHighlighter highlighter,
                                            IBlitzyFortuneAnimator blitzyFortuneAnimator, 
                                            BlitzyFortuneEventAggregator blitzyFortuneEventAggregator)
        {
            _dailyCreditsWidgetViewFactory = dailyCreditsWidgetViewFactory;
            _highlighter = highlighter;
            _blitzyFortuneAnimator = blitzyFortuneAnimator;
            _blitzyFortuneEventAggregator = blitzyFortuneEventAggregator;
        }

        protected override void OnInitialize()
        {
            _dailyCreditsWidgetView = _dailyCreditsWidgetViewFactory.CreateDailyCreditsWidgetView();
            // Registration happens at initialize, before OnStart adds the content to the canvas,
            // so the animator holds the action ahead of time.
            _blitzyFortuneAnimator.RegisterShowFinalMilestoneSummaryBannerAnimations(_dailyCreditsWidgetView.GetShowAction());
        }

        protected override void OnStart()
        {
            _blitzyFortuneEventAggregator.FinalMilestoneWheelCollected.Subscribe(OnFinalMilestoneWheelCollected);
            Canvas.AddChild(_dailyCreditsWidgetView.Content);
            // The highlighter gets the view's Content node, the same node added to the canvas
            // above.
            _highlighter.RegisterHighlightableTarget(HighlightableTargetId.DailyCreditsWidget, _dailyCreditsWidgetView.Content);
        }

        protected override void OnStop()
        {
            // Unsubscribing here pairs with the subscribe in OnStart, so a stopped controller no
            // longer updates the timer.
            _blitzyFortuneEventAggregator.FinalMilestoneWheelCollected.Unsubscribe(OnFinalMilestoneWheelCollected);
            _highlighter.UnregisterHighlightableTarget(HighlightableTargetId.DailyCreditsWidget);
            Canvas.RemoveChild(_dailyCreditsWidgetView.Content);
        }

        protected override void OnDispose() => _dailyCreditsWidgetView.Dispose();

        /// <summary>
        /// The reward must be non-null. Its option ExpirationDays becomes whole days, so 7 yields a
        /// 7-day TimeSpan that the view formats as a weekly countdown.
        /// </summary>
        private void OnFinalMilestoneWheelCollected([NotNull] RewardModel dailyCreditsReward) => 
            _dailyCreditsWidgetView.ShowTimer(System.TimeSpan.FromDays(dailyCreditsReward.Options.ExpirationDays));
    }
}
