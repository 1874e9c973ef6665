/*
 * Base for one round summary step: a final state that gets its context, view and controller
 * through chained With calls, then exits and finishes in a fixed order. DoExit raises Exited, the
 * state awaits OnExitingAsync and calls DoFinish, and Finished cancels the state's token. That
 * token is linked to the controller's stop token. RoundSummaryStateParameters carries the rewards
 * each step registers for dispatch.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Logging;
using Core.Utils;
using Monosyne.Events;
using Monosyne.Fsm;
using XLog;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine.States
{
    public abstract class RoundSummaryState : FinalState
    {
        private readonly RoundSummaryStateParameters _stateParameters;
        private CancellationTokenSource _cancellationTokenSource;
        public abstract int Order { get; }

        /// <summary>
        /// Passes null to the base state and attaches its own Exited and Finished handlers before
        /// any outside code can subscribe.
        /// </summary>
        protected RoundSummaryState(RoundSummaryStateParameters parameters) : base(null)
        {
            _stateParameters = parameters;
            Exited += OnExited;
            Finished += OnFinished;
        }

        protected IRoundSummaryView View { get; private set; }
        protected RoundSummaryContext RoundSummaryContext { get; private set; }
        protected ControllerBase Controller { get; private set; }
        /// <summary>
        /// This property and IsStateDead both need WithController to have run first, since that
        /// call creates the token source.
        /// </summary>
        protected CancellationToken CancellationToken => _cancellationTokenSource.Token;
        protected bool IsStateDead => _cancellationTokenSource.IsCancellationRequested;

        protected override void OnEntered(Event e)
        {
        }

        public RoundSummaryState WithRoundSummaryContext(RoundSummaryContext context)
        {
            RoundSummaryContext = context;
            
            // Each call passes this state's rewards to the context again.
            RoundSummaryContext.AddRewardsToDispatch(_stateParameters.Rewards);
            
            return this;
        }

        public RoundSummaryState WithView(IRoundSummaryView view)
        {
            View = view;
            return this;
        }

        public RoundSummaryState WithController(ControllerBase controller)
        {
            Controller = controller;
            // Cancelled either when the controller's stop token fires or when this state finishes.
            _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(controller.StopToken);
            return this;
        }

        protected override void OnEntering(Event e)
        {
            base.OnEntering(e);
            Log.Info($"Entering to state: {GetType().Name}");
        }

        /// <summary>
        /// Because DoFinish waits for OnExitingAsync, the next state, which is entered on Finished,
        /// starts only after this state's exit work is done.
        /// </summary>
        private async void OnExited()
        {
            await OnExitingAsync();
            DoFinish();
            Log.Info($"Exited from state: {GetType().Name}");
        }

        private void OnFinished()
        {
            // Marks the state as dead: IsStateDead becomes true and any work observing
            // CancellationToken is cancelled.
            _cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// The default exit does no work, so finishing follows at once.
        /// </summary>
        protected virtual Task OnExitingAsync() => TaskUtils.CompletedTask;

        protected void DoExit() => DoExit(null);

        /// <summary>
        /// Relies on FramePulse having been assigned, which the state machine does while it creates
        /// the states.
        /// </summary>
        public virtual void SetTimeScale(float timeScale)
        {
            FramePulse.TimeScale = timeScale;
        }

        private static readonly Logger Log = LogManager.Default.GetLogger("RoundSummaryState", LogCategory.Bingo);
    }

    public class RoundSummaryStateParameters
    {
        public readonly IReadOnlyCollection<RewardModel> Rewards;

        public RoundSummaryStateParameters(IReadOnlyCollection<RewardModel> rewards)
        {
            Rewards = rewards;
        }

        /// <summary>
        /// One reward alone, as the VIP XP step's factory passes it.
        /// </summary>
        public RoundSummaryStateParameters(RewardModel reward) : this(new[] { reward })
        {
        }

        /// <summary>
        /// Two rewards, as DoublePayoutState passes its doubled coins and credits.
        /// </summary>
        public RoundSummaryStateParameters(RewardModel first, RewardModel second) : this(new[] { first, second })
        {
        }

        /// <summary>
        /// Builds a new empty rewards array on each access, so such a state adds no rewards to
        /// dispatch.
        /// </summary>
        public static RoundSummaryStateParameters Empty => new RoundSummaryStateParameters(new RewardModel[0]);
    }
}
