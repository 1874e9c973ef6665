/*
 * Base for the final round-summary states. On entering it waits a fixed interval on the view's
 * frame pulse, awaits the subclass's prize popup, then calls DoExit. It also gives subclasses a
 * shared fade-in showing behavior for that popup.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Actions.Interval;
using Monosyne.Events;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.FinalState
{
    internal abstract class FinalStateBase : RoundSummaryState
    {
        public override int Order => 78;

        protected FinalStateBase() : base(RoundSummaryStateParameters.Empty)
        {
        }

        /// <summary>
        /// Runs as an async void event handler. DoExit is reached only after the popup task
        /// completes.
        /// </summary>
        protected override async void OnEntering(Event e)
        {
            base.OnEntering(e);
            await CloseTweenDelayAsync();
            await ShowPrizePopUpAsync();
            
            DoExit();
        }

        protected abstract Task ShowPrizePopUpAsync();

        protected static IShowingBehavior CreatePrizePopUpShowingBehavior()
        {
            // The fade-in starts from 0 and uses the round-summary fade duration and the prize
            // popup coefficient.
            return new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.UseFadeOutSettings | ShowingBehaviorOptions.UseFadeInSettings,
                FadeInSettings = new FadeAnimationSettings(RoundSummaryConstants.FadeInDuration, 0f, RoundSummaryConstants.PrizePopUpFadeCoeficient)
            };
        }

        private Task CloseTweenDelayAsync()
        {
            // Passes CancellationToken.None, so this wait is not cut short when the state's token
            // is cancelled.
            return new EmptyIntervalAction(1000).StartActionAsync(View.Content.GetFramePulse(), CancellationToken.None);
        }
    }
}
