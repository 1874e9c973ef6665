/*
 * Shows a Thanksgiving progress screen in the round summary, optionally plays a boost progress
 * animation, and flies milestone rewards into the view. The factory creates this state twice: once
 * for the regular level and once for an additional level. The FromAdditionalLevel flag and its
 * zero progress values are what change the behaviour between the two. Entry follows the same
 * cancellation checks as the grand rewards state: exit when already cancelled, finish when view
 * creation was cancelled. After that, a single Flow runs show, boost, rewards and hide.
 */
#nullable enable
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Features.Models.Rewards;
using BB.Utils;
using Core.Utils;


namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary
{
    internal class ThanksgivingProgressState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// One parameter set is used for both the regular and the additional-level progress
        /// screens.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            /// <summary>
            /// Order is supplied by the caller rather than fixed, because the factory places the
            /// two instances at different positions (48 and 50).
            /// </summary>
            public readonly int Order;
            
            public readonly int ModeIndex;
            public readonly int Progress;
            public readonly int BoostProgress;
            public readonly ThanksgivingSummaryRewardsModel SummaryRewards;
            public readonly ThanksgivingConfig Config;
            /// <summary>
            /// When true, the view is shown without its progress animation.
            /// </summary>
            public readonly bool FromAdditionalLevel;

            public Parameters(int order, int modeIndex, int progress, int boostProgress, ThanksgivingSummaryRewardsModel summaryRewards,
                ThanksgivingConfig config, bool fromAdditionalLevel, IReadOnlyCollection<RewardModel> rewardsToDispatch) : base(rewardsToDispatch)
            {
                Order = order;
                
                ModeIndex = modeIndex;
                Progress = progress;
                BoostProgress = boostProgress;
                SummaryRewards = summaryRewards;
                Config = config;
                FromAdditionalLevel = fromAdditionalLevel;
            }
        }

        private readonly Parameters _parameters;
        private readonly IThanksgivingViewsFactory _viewsFactory;
        private readonly IThanksgivingAnimator _thanksgivingAnimator;

        public ThanksgivingProgressState(Parameters parameters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IThanksgivingViewsFactory viewsFactory,
            IThanksgivingAnimator thanksgivingAnimator)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _thanksgivingAnimator = thanksgivingAnimator;
        }

        /// <summary>
        /// Returns the order passed in through the parameters.
        /// </summary>
        public override int Order => _parameters.Order;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // When cancellation was requested during base entry, the state exits before any view
            // is created.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // The mode index, progress and boost progress are given to the factory so the view is
            // built with those values.
            var operationResult = await _viewsFactory
                .CreateSummaryProgressViewAsync(_parameters.ModeIndex, _parameters.Progress, _parameters.BoostProgress, CancellationToken);

            // A cancelled view creation calls DoFinish and skips the flow entirely.
            if (operationResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            var modView = operationResult.Result;

            StateView.SetView(modView);
            StateView.Static();

            // The flow has four steps. First it shows the view, with the progress animation only
            // for the regular level. The boost step runs only when BoostProgress is positive. The
            // reward flight runs only when SummaryRewards is not null; the lambda is passed in,
            // not called here, so its dereference of SummaryRewards depends on that condition.
            // Finally it hides the view.
            await new Flow(CancellationToken, "ThanksgivingProgressState").
                WithTask(() => _parameters.FromAdditionalLevel ? modView.ShowAsync() : modView.ShowWithProgressAsync()).
                WithTask(modView.ShowBoostProgressAsync, _parameters.BoostProgress > 0).
                WithTask(() => _thanksgivingAnimator.FlySummaryOrdinalRewardsAsync(_parameters.SummaryRewards.MainRewards,
                    _parameters.SummaryRewards.AdditionalRewards, _parameters.Config, modView, View, RoundSummaryContext,
                    FramePulse, CancellationToken), _parameters.SummaryRewards != null).
                WithTask(modView.HideAsync).
                Run();

            DoExit();
        }

        /// <summary>
        /// Hides the frame state view before the base exit logic.
        /// </summary>
        protected override async Task OnExitingAsync()
        {
            await StateView.HideAsync();
            await base.OnExitingAsync();
        }
    }
}
