/*
 * Shows the grand-rewards screen of the Thanksgiving round summary and plays the animation of
 * those rewards flying into it. On entry it asks the views factory for the grand rewards view,
 * puts it into the frame state view, and caps how many rewards are animated using the configured
 * widget limit. The flow then runs three steps: show, fly rewards, hide. Cancellation is checked
 * both before and after the view is created, and each check ends the state early.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Features.Models.Rewards;
using Core.Utils;
using BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary
{
    internal class ThanksgivingGrandRewardsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// Carries the config and grand milestone rewards that the factory passes in, along with
        /// the rewards the base state dispatches.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly ThanksgivingConfig Config;
            public readonly ThanksgivingSummaryRewardsModel SummaryRewards;

            public Parameters(ThanksgivingConfig config, ThanksgivingSummaryRewardsModel summaryRewards,
                IReadOnlyCollection<RewardModel> rewardsToDispatch) : base(rewardsToDispatch)
            {
                Config = config;
                SummaryRewards = summaryRewards;
            }
        }
        
        private readonly Parameters _parameters;
        private readonly IThanksgivingViewsFactory _viewsFactory;
        private readonly IThanksgivingAnimator _thanksgivingAnimator;

        public ThanksgivingGrandRewardsState(Parameters parameters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IThanksgivingViewsFactory viewsFactory,
            IThanksgivingAnimator thanksgivingAnimator)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _thanksgivingAnimator = thanksgivingAnimator;
        }

        /// <summary>
        /// Fixed order value, placed between the 48 and 50 that the factory gives the two progress
        /// states.
        /// </summary>
        public override int Order => 49;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // When cancellation has already been requested after base entry, the state exits
            // before creating any view.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var operationResult = await _viewsFactory.CreateSummaryGrandRewardsViewAsync(CancellationToken);

            // A cancelled view creation calls DoFinish instead of DoExit, so no view is shown.
            if (operationResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            var modView = operationResult.Result;

            StateView.SetView(modView);
            StateView.Static();

            // A single limit caps the combined number of main and additional rewards that get a
            // widget.
            var rewardWidgetLimit = _parameters.Config.GrandRewardWidgetLimit;

            // Additional rewards are taken first, up to the full limit.
            var additionalRewards = _parameters.SummaryRewards.AdditionalRewards.Take(rewardWidgetLimit).ToArray();
            // Main rewards get only what is left of the limit. With a limit of 5 and 3 additional
            // rewards, at most 2 main rewards are taken. With 5 or more additional rewards,
            // Take(0) gives no main rewards.
            var mainRewards = _parameters.SummaryRewards.MainRewards.Take(rewardWidgetLimit - additionalRewards.Length)
                .ToArray();

            // The named flow runs with the state's cancellation token, and its tasks are listed in
            // the order the view must go through.
            await new Flow(CancellationToken, "ThanksgivingGrandRewardsState").
                WithTask(modView.ShowAsync).
                WithTask(() => _thanksgivingAnimator.FlySummaryRowRewardsAsync(mainRewards, additionalRewards, 
                        _parameters.Config, modView, View, RoundSummaryContext, FramePulse, CancellationToken)).
                WithTask(modView.HideAsync).
                Run();

            DoExit();
        }

        /// <summary>
        /// Hides the frame state view before the base exit logic runs.
        /// </summary>
        protected override async Task OnExitingAsync()
        {
            await StateView.HideAsync();
            await base.OnExitingAsync();
        }
    }
}
