/*
 * Runs a round summary as a chain of states. PlayAsync builds states from every injected factory,
 * sorts them by Order and links each state's Finished event to entering the next one. It then
 * enters the first state and returns a task that completes when the last state finishes or the
 * wait is cancelled. The sorted array is kept between calls so SetSpeedScale can retune the
 * running states. Cancel stops only the wait on the last state, through a token source linked to
 * the caller's token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Controllers;
using BB.Logging;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using XLog;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine
{
    internal class RoundSummaryStateMachine : IRoundSummaryStateMachine
    {
        private readonly IRoundSummaryInfoProvider _roundSummaryInfoProvider;
        /// <summary>
        /// Every factory adds its states to the same run. Because OrderBy keeps input order for
        /// equal keys, the order of this array only breaks ties between equal Order values.
        /// </summary>
        private readonly IRoundSummaryStatesSetFactory[] _statesSetsFactories;
        private CancellationTokenSource _cancellationTokenSource;
        private RoundSummaryState[] _states;

        public RoundSummaryStateMachine(IRoundSummaryInfoProvider roundSummaryInfoProvider,
                                        IRoundSummaryStatesSetFactory[] statesSetsFactories)
        {
            _roundSummaryInfoProvider = roundSummaryInfoProvider;
            _statesSetsFactories = statesSetsFactories;
        }

        /// <summary>
        /// Works on the states built by the most recent PlayAsync, so it only has an effect after
        /// that call has filled _states.
        /// </summary>
        public void SetSpeedScale(float speed)
        {
            _states.ForEach(f => f.SetTimeScale(speed));
        }

        public Task PlayAsync(IRoundSummaryView view, ControllerBase controller,
                              RoundSummaryContext context, CancellationToken token)
        {
            // Enumerating the lazy CreateStates here configures every state before sorting, which
            // also hands each state's rewards to the context; states are then sorted ascending by
            // Order.
            _states = CreateStates(context, view, controller)
                     .OrderBy(s => s.Order)
                     .ToArray();

            if (_states.IsNullOrEmpty())
            {
                Log.Info("Round summary state machine: there aren't any states to show.");
                return Task.CompletedTask;
            }

            // The starting speed comes from the provider before any state is entered, so the first
            // state already runs at that scale.
            SetSpeedScale(_roundSummaryInfoProvider.CurrentSpeedScale);
            BindStates(_states);

            // Either the caller's token or Cancel ends the wait in ShowStatesAsync; the states use
            // their own controller-linked tokens and are not cancelled by this source.
            _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);

            return ShowStatesAsync(_states, _cancellationTokenSource.Token);
        }

        public void Cancel()
        {
            _cancellationTokenSource?.Cancel();
        }

        private static async Task ShowStatesAsync(IReadOnlyCollection<RoundSummaryState> states, CancellationToken token)
        {
            Log.Info($"Round summary state machine started. States amount: {states.Count}");

            // Only the first state is entered directly; every later one is entered by the handlers
            // that BindStates attached.
            states.First().DoEntering();

            try
            {
                // Completes on the last state's Finished event, and with a single state that is
                // the first state's own finish. Cancellation is swallowed only when this token
                // requested it, so the run ends normally and the end is still logged.
                await TaskUtils.FromEvent(
                    a => states.Last().Finished += a,
                    a => states.Last().Finished -= a,
                    token);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
            }

            Log.Info("Round summary state machine ending.");
        }

        private IEnumerable<RoundSummaryState> CreateStates(RoundSummaryContext context, IRoundSummaryView view, ControllerBase controller)
        {
            // The frame pulse is read once, when enumeration starts, and is shared by every
            // created state.
            var framePulse = view.Content.GetFramePulse();

            foreach (var statesSetsFactory in _statesSetsFactories)
            {
                var states = statesSetsFactory.Create(context);

                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (var state in states)
                {
                    state.FramePulse = framePulse;

                    // WithRoundSummaryContext passes the state's rewards to the context, and
                    // WithController creates the state's cancellation source that its
                    // CancellationToken needs.
                    yield return state
                                .WithRoundSummaryContext(context)
                                .WithView(view)
                                .WithController(controller);
                }
            }
        }

        private static void BindStates(IReadOnlyList<RoundSummaryState> states)
        {
            // Runs Count - 1 times. With sorted states A, B, C, A's finish enters B and B's finish
            // enters C, while C's finish is awaited by ShowStatesAsync.
            for (var i = 0; i < states.Count - 1; i++)
            {
                var fromState = states[i];
                var toState = states[i + 1];

                // Declared inside the loop, so each handler captures its own pair of states; it
                // unsubscribes itself so a repeated finish does not re-enter the next state.
                void Handler()
                {
                    fromState.Finished -= Handler;
                    toState.DoEntering();
                }

                fromState.Finished += Handler;
            }
        }

        private static readonly Logger Log = LogManager.Default.GetLogger("RoundSummaryStateMachine", LogCategory.Bingo);
    }
}
