/*
 * Plays the teams trophies animation as one round summary step, then exits. It leaves at once when
 * cancelled, when ITeamsInfoProvider holds no summary model, or when that model's RoundId differs
 * from the session's round. Otherwise it loads the view, puts it in the summary frame and runs one
 * of two flows, picked by whether the round earned trophies. Some of those steps wait for events
 * that the view's scene animations raise. Analytics record whether the animation was shown or
 * failed to show.
 */
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Teams.Common;
using BB.Bingo.RoomModules.Teams.RoundSummary.Views;
using BB.Features.Teams.Common.Analytics;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.Teams.RoundSummary
{
    public class TeamsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly ITeamsInfoProvider _teamsInfoProvider;
        private readonly ITeamsViewsFactory _teamsViewsFactory;
        private readonly IBingoSession _bingoSession;
        private readonly ITeamsAnalytics _analytics;

        private ITeamsStateView _teamsStateView;

        public TeamsState(
            RoundSummaryStateParameters parameters,
            Assets.IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            ITeamsInfoProvider teamsInfoProvider,
            ITeamsViewsFactory teamsViewsFactory,
            IBingoSession bingoSession,
            ITeamsAnalytics analytics)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _teamsInfoProvider = teamsInfoProvider;
            _teamsViewsFactory = teamsViewsFactory;
            _bingoSession = bingoSession;
            _analytics = analytics;
        }

        public override int Order => 79;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            // Cancellation during base entering ends the state before any model or view work.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }


            // The availability check keeps a null RoundSummaryModel from being read, and the round
            // id comparison skips a model left from an earlier round.
            if (!_teamsInfoProvider.IsRoundSummaryAnimationAvailable ||
                _teamsInfoProvider.RoundSummaryModel.RoundId != _bingoSession.Round.Id)
            {
                DoExit();
                return;
            }

            var result = await  _teamsViewsFactory.CreateTeamsStateViewAsync(CancellationToken);
            // Only a cancelled result counts as a failure here; analytics record it with the
            // current round id before exiting.
            if (result.IsCancelled)
            {
                _analytics.SendTeamsRoundSummaryAnimationFailedToShow(_bingoSession.Round.Id);
                DoExit();
                return;
            }

            _teamsStateView = result.Result;
            StateView.SetView(_teamsStateView);
            
            var model = _teamsInfoProvider.RoundSummaryModel;

            // Trophies above zero choose the full sequence, while zero or negative choose the
            // short one.
            var isRoundResultPositive = model.RoundTrophies > 0;
            var flow = new Flow(CancellationToken,"TeamsState Flow");

            if (isRoundResultPositive)
            {
                // The bar fills from the before-round value to 1f, pulses and resets to 0, then
                // trophies fly and count up, the bar runs on to the after-round value and the
                // trophies blink. The counter's task goes to WithVoid, so the flow does not wait
                // for it and moves straight to waiting for ContinueProgressbarAnimation.
                await flow
                    .WithTask(StateView.ShowAsync)
                    .WithVoid(()=> _teamsStateView.Setup(model.UserCurrentTrophiesCount,
                        model.RoundPoints, model.RoundTrophies, model.BingoCount, 
                        model.ReminderBeforeRoundPercent))
                    .WithVoid(_teamsStateView.ShowTeamPointsAnimation)
                    .WithTask(WaitForProgressbarStartAsync)
                    .WithTask(()=>_teamsStateView.ShowProgressbarAnimationAsync(1f))
                    .WithVoid(_teamsStateView.ShowProgressbarScaleAnimation)
                    .WithVoid(() => _teamsStateView.SetProgressbarValue(0))
                    .WithVoid(() => _teamsStateView.ShowFlyingTrophiesAnimation(model.RoundTrophies))
                    .WithTask(WaitForShowTrophiesCountAnimationAsync)
                    .WithVoid(() =>
                        _teamsStateView.ShowTrophiesCountAnimationAsync(model.RoundTrophies, CancellationToken))
                    .WithTask(WaitForContinueProgressbarAnimationAsync)
                    .WithVoid(() => _teamsStateView.ShowProgressbarAnimationAsync(model.ReminderAfterRoundPercent))
                    .WithTask(WaitForIncreaseAnimationFinishedAsync)
                    .WithTask(() => _teamsStateView.ShowTrophiesBlinkAnimationAsync())
                    .Run();
            }
            else
            {
                // The bar moves straight from the before-round value to the after-round value and
                // pulses, with no flying trophies or counter.
                await flow
                    .WithTask(StateView.ShowAsync)
                    .WithVoid(()=> _teamsStateView.Setup(model.UserCurrentTrophiesCount, 
                        model.RoundPoints, model.RoundTrophies, model.BingoCount,
                        model.ReminderBeforeRoundPercent))
                    .WithVoid(_teamsStateView.ShowTeamPointsAnimation)
                    .WithTask(WaitForProgressbarStartAsync)
                    .WithTask(()=>_teamsStateView.ShowProgressbarAnimationAsync(model.ReminderAfterRoundPercent))
                    .WithVoid(_teamsStateView.ShowProgressbarScaleAnimation)
                    .Run();
            }
            
            _analytics.SendTeamsRoundSummaryAnimationShowed(_bingoSession.Round.Id);
            DoExit();
        }

        /// <summary>
        /// Completes on the view's ProgressbarAnimationStarted event, which the view forwards from
        /// the start_progressbar_animation scene event. The two delegates let TaskUtils attach and
        /// detach its handler.
        /// </summary>
        private Task WaitForProgressbarStartAsync()
        {
            return TaskUtils.FromEventSafe(
                a => _teamsStateView.ProgressbarAnimationStarted += a,
                a => _teamsStateView.ProgressbarAnimationStarted -= a,
                CancellationToken);
        }

        /// <summary>
        /// Waits for StartTrophiesAnimation, forwarded from the dynamite node's
        /// start_earned_trophies_animation event, before the counter starts.
        /// </summary>
        private Task WaitForShowTrophiesCountAnimationAsync()
        {
            return TaskUtils.FromEventSafe(
                a => _teamsStateView.StartTrophiesAnimation += a,
                a => _teamsStateView.StartTrophiesAnimation -= a,
                CancellationToken);
        }

        /// <summary>
        /// Waits for IncreaseAnimationFinished, after which the flow plays the trophies blink.
        /// </summary>
        private Task WaitForIncreaseAnimationFinishedAsync()
        {
            return TaskUtils.FromEventSafe(
                a => _teamsStateView.IncreaseAnimationFinished += a,
                a => _teamsStateView.IncreaseAnimationFinished -= a,
                CancellationToken);
        }

        /// <summary>
        /// Waits for ContinueProgressbarAnimation, which gates the bar's second run to
        /// ReminderAfterRoundPercent.
        /// </summary>
        private Task WaitForContinueProgressbarAnimationAsync()
        {
            return TaskUtils.FromEvent(
                a => _teamsStateView.ContinueProgressbarAnimation += a,
                a => _teamsStateView.ContinueProgressbarAnimation -= a,
                CancellationToken);
        }
    }
}
