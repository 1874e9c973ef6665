/*
 * Round-summary state that builds the bee progress view, fills in its progress values and plays
 * the frame and progress animations together before exiting. On entry it first waits for the base
 * state's entering logic. It then requests the view from IBeeViewsFactory with the fast-mode flag.
 * A cancelled request finishes the state instead of exiting it, and DoExit is only called after
 * both show tasks complete.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Bee.Common;
using BB.Bingo.RoomModules.Bee.RoundSummary.Views;
using BB.Utils;
using Core;
using Monosyne.Utils;

#nullable enable

namespace BB.Bingo.RoomModules.Bee.RoundSummary
{
    internal class BeeProgressState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly IBeeViewsFactory _beeViewsFactory;
        /// <summary>
        /// Kept as the derived type because the base constructor only receives it as
        /// RoundSummaryStateParameters, and the bee-specific fields are read from here.
        /// </summary>
        private readonly Parameters _parameters;

        /// <summary>
        /// Null until OnEnteringAsync gets a non-cancelled view result; nothing here reads it
        /// before that.
        /// </summary>
        private IBeeProgressStateView _modView = null!;

        public BeeProgressState(Parameters parameters, 
            IUiFactory uiFactory, 
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IBeeViewsFactory beeViewsFactory)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _beeViewsFactory = beeViewsFactory;
            _parameters = parameters;
        }

        /// <summary>
        /// One above the 28 returned by BeeRewardContainersState.
        /// </summary>
        public override int Order => 29;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            
            var viewResult = await _beeViewsFactory.CreateProgressStateViewAsync(_parameters.IsFastModeActive, CancellationToken);
            // A cancelled view request ends the state through DoFinish and skips the show and
            // DoExit steps.
            if (viewResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            _modView = viewResult.Result;
            // Progress values are set before the view is attached and shown, so they are in place
            // before either show animation starts.
            _modView.SetProgress(_parameters.Progress);
            _modView.SetAdditionalProgress(_parameters.AdditionalProgress);
            
            StateView.SetView(_modView);

            // The frame show and the progress animation run in parallel, and DoExit waits for
            // both; ModeIndex is only used here.
            await Task.WhenAll(
                StateView.ShowAsync(),
                _modView.ShowProgressAsync(_parameters.ModeIndex));

            DoExit();
        }

        internal class Parameters : RoundSummaryStateParameters
        {
            public readonly int Progress;
            public readonly int AdditionalProgress;
            public readonly bool IsFastModeActive;
            public readonly int ModeIndex;
            
            public Parameters(
                System.Collections.Generic.IReadOnlyCollection<Features.Models.Rewards.RewardModel> rewards,
                int progress,
                int additionalProgress,
                bool isFastModeActive,
                int modeIndex) 
                : base(rewards)
            {
                Progress = progress;
                AdditionalProgress = additionalProgress;
                IsFastModeActive = isFastModeActive;
                ModeIndex = modeIndex;
            }
        }
    }
}
