/*
 * Handles the "WaitForDaub" tutorial step by pointing a hand tooltip at a square the user can daub
 * and waiting for that square to be clicked. The user card model is looked up once at construction
 * by the tutorial user's id, and the card view is taken from its holder. While the step runs, the
 * playback timer is modally paused. When no square qualifies, the step ends at once and the pause
 * is released.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Pvp.Duel.Modules.Cards;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Tutorial.Views;
using BB.Features.Pvp.Duel.Layout;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers
{
    internal class PvpTutorialWaitForDaubEventHandler : PvpTutorialEventHandlerBase
    {
        private readonly IPvpUserCardView _userCardView;
        private readonly IPvpBallCaller _ballCaller;
        private readonly PvpCardModel _userCard;

        public PvpTutorialWaitForDaubEventHandler(PvpUserInputBlockingManager userInputBlockingManager,
            IPvpCardsModuleInfoProvider moduleInfoProvider, IPvpDuelViewHolder<IPvpUserCardView> userCardViewHolder,
            IPvpDuelViewHolder<IPvpTutorialView> tutorialViewHolder,
            IPvpTutorialInfoProvider infoProvider,
            IPvpPlaybackTimer playbackTimer, IPvpBallCaller ballCaller)
            : base(userInputBlockingManager, tutorialViewHolder, infoProvider, playbackTimer)
        {
            _ballCaller = ballCaller;
            _userCardView = userCardViewHolder.View;
            moduleInfoProvider.Cards.TryGetCard(TutorialModel.UserCard.userId, out _userCard);
        }

        protected override string EventName => "WaitForDaub";

        protected override async Task HandleInternalAsync(CancellationToken token)
        {
            // The pause lasts for the using block, so it is released on completion, on an early
            // exit and on a cancellation exception.
            using (PlaybackTimer.PauseModal())
            {
                // The first qualifying square in card order is the one taught.
                var squareToDaub = _userCard.Squares.FirstOrDefault(CanBeDaubed);
                if (squareToDaub != null)
                {
                    // The click wait is started before the delay, so its subscription to the
                    // square begins now rather than after the delay.
                    var waitForClickTask = WaitForSquareClickAsync(squareToDaub.Index, token);
                    // Views are matched to the model by Index, not by list position.
                    var squareToDaubView = _userCardView.Squares.FirstOrDefault(s => s.Index == squareToDaub.Index);
                    // Converts the square container's local position through its parent's
                    // transform into world space, where the tooltip is placed.
                    var position = squareToDaubView.Container.Parent.CalculateLocalToWorld(squareToDaubView.Container.TransformModel.Position);
                    
                    // After the configured delay, the flow waits on both the click and the tooltip
                    // display, then hides the tooltip. Cancelling the token aborts the flow.
                    await new global::Core.Utils.Flow(token, nameof(PvpTutorialWaitForDaubEventHandler))
                        .WithTask(() => Task.Delay(TutorialModel.Config.DelayBeforeAnimationMs, token))
                        .WithTasks(() => new[] { waitForClickTask, TutorialView.ShowTooltipAsync("hand_on_number", token, position) })
                        .WithVoid(() => TutorialView.HideTooltip("hand_on_number"))
                        .Run();
                }
            }
        }

        /// <summary>
        /// Completes on the square view's first Clicked event or on cancellation; the handler is
        /// detached by the remove delegate.
        /// </summary>
        private async Task WaitForSquareClickAsync(int squareIndex, CancellationToken token)
        {
            // First throws if no view has the index, though the index comes from a model square.
            var squareToClick = _userCardView.Squares
                                             .First(square => square.Index == squareIndex);

            await TaskUtils.OperationResultFromEvent<int>(
                           a => { squareToClick.Clicked += a; },
                           a => { squareToClick.Clicked -= a; }, token);
        }

        private bool CanBeDaubed(PvpSquareModel s)
        {
            // && binds tighter than ||, so this reads (ball pushed and daubable) or Mole. For
            // example, a Mole square qualifies even when its ball has not been pushed.
            return _ballCaller.IsBallPushed(s.BallNumber) && s.CanBeDaubed() || s.Modifier.Type == PvpSquareModifier.Mole;
        }
    }
}
