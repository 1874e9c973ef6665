/*
 * Runs a round-summary step that fills a pirate progress view from a start percentage to an end
 * percentage. The view is created at the start value and set into the frame view. A flow then
 * starts the fill, shows the frame, plays the fill sound, and waits for the fill to end. If the
 * end value is exactly 100, a full sound and a highlight follow. The frame view is hidden on exit,
 * before the base exit logic runs.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core.Utils;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Pirate.RoundSummary
{
    internal class PirateProgressState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly int StartValuePercent;
            public readonly int EndValuePercent;
            public readonly int Order;

            /// <summary>
            /// The state grants no rewards, so the base gets an empty array.
            /// </summary>
            public Parameters(int startValuePercent, int endValuePercent, int order) : base(
                EmptyArray<RewardModel>.Instance)
            {
                StartValuePercent = startValuePercent;
                EndValuePercent = endValuePercent;
                Order = order;
            }
        }

        private readonly Parameters _parameters;
        private readonly IPirateViewsFactory _pirateViewsFactory;
        private readonly IPirateSoundPlayer _pirateSoundPlayer;

        public PirateProgressState(Parameters parameters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IPirateViewsFactory pirateViewsFactory,
            IPirateSoundPlayer pirateSoundPlayer)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _pirateViewsFactory = pirateViewsFactory;
            _pirateSoundPlayer = pirateSoundPlayer;
        }

        /// <summary>
        /// The order comes from the parameters, so the caller chooses where this state falls among
        /// the other summary states.
        /// </summary>
        public override int Order => _parameters.Order;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            var creatingResult =
                await _pirateViewsFactory.CreateSummaryProgressViewAsync(_parameters.StartValuePercent,
                    CancellationToken);
            if (creatingResult.IsCancelled)
            {
                // If view creation is cancelled, the state finishes without showing or filling
                // anything.
                DoFinish();
                return;
            }

            var modView = creatingResult.Result;
            StateView.SetView(modView);
            var increasingTask = Task.CompletedTask;

            // Starting the fill first lets it run while the frame is shown. The later step reads
            // increasingTask through a lambda, so it awaits the fill started by the first step,
            // not the completed placeholder it held when the flow was built.
            await new Flow(CancellationToken, nameof(PirateProgressState) + " Flow")
                .WithVoid(() => { increasingTask = modView.IncreaseAsync(_parameters.EndValuePercent, FramePulse, CancellationToken); })
                .WithTask(() => StateView.ShowAsync())
                .WithVoid(() => { _pirateSoundPlayer.PlaySound("sound_summary_fill");})
                .WithTask(() => increasingTask)
                .WithTask(() => PlayWinAnimationAsync(modView))
                .Run();

            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            // The frame is hidden before the base exit runs.
            await StateView.HideAsync();
            await base.OnExitingAsync();
        }

        private async Task PlayWinAnimationAsync(IPirateProgressStateView modView)
        {
            // Only an end value of exactly 100 counts as full; for example, 40 to 100 plays the
            // sound and highlight, while 40 to 90 plays nothing here.
            if (_parameters.EndValuePercent == 100)
            {
                _pirateSoundPlayer.PlaySound("sound_summary_full");
                await modView.HighLightAsync(FramePulse, CancellationToken);
            }
        }
    }
}
