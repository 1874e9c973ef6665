/*
 * Drives the extra-roll dice. Start places a throwing dice view on the current tile, sets the
 * rolled face, and plays appear, roll-and-move to the finish placeholder, land, and loop. Stop
 * plays stop-looping and disappear. The dice view passes between the two calls through
 * view.ThrowingDiceView, so stop has nothing to do until a start has stored a view.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.Common.Actions.ExtraRoll
{
    internal class ExtraRollAnimator : IExtraRollAnimator
    {
        private readonly IDiceMinigameDataFacade _facade;
        
        public ExtraRollAnimator(IDiceMinigameDataFacade facade)
        {
            _facade = facade;
        }
        
        public virtual Task StartExtraRollAnimationAsync(IMinigameView view, IThrowingExtraDiceView throwingDiceView,
            int rollResult, int currentTileIndex, CancellationToken token)
        {
            // Stored first, so StopExtraRollAnimationAsync can find this dice view later.
            view.ThrowingDiceView = throwingDiceView;

            var currentTile = view.Board.GetTile(currentTileIndex).Container;
            var content = throwingDiceView.Content;
            content.TransformModel.Position = view.StartRollPlaceholder.CalculateWorldToLocal(currentTile.TransformModel.WorldTransform.Position);
            
            // GameSpeedIncreased chooses the fast roll. The move action takes its duration from
            // whichever roll was chosen, so the travel and the roll end together.
            var diceRollAction = _facade.GameSpeedIncreased
                ? throwingDiceView.GetStartFastMovingAction()
                : throwingDiceView.GetStartMovingAction();
            var moveAction = new LinearMoveFromToObjectAction(content, currentTile, view.FinishRollPlaceholder, diceRollAction.DurationInMilliseconds);

            // The face is set before the appear action, so the rolled number shows for the whole
            // animation.
            throwingDiceView.SetDiceFace(rollResult);

            var action = new SequenceInterval(
                throwingDiceView.GetAppearAction(),
                new ParallelInterval(diceRollAction, moveAction),
                throwingDiceView.GetLandAction(),
                throwingDiceView.GetLoopAction());
            
            return action.StartActionAsync(view.FramePulse, token);
        }

        public virtual async Task StopExtraRollAnimationAsync(IMinigameView view, CancellationToken token)
        {
            // No stored view means no start has run, or a stop already completed; in either case
            // stop does nothing.
            if (view.ThrowingDiceView == null)
                return;

            // The cast throws InvalidCastException if a different dice view type was stored on the
            // minigame view.
            var throwingExtraDiceView = (IThrowingExtraDiceView) view.ThrowingDiceView;
            var action = new SequenceInterval(
                throwingExtraDiceView.GetStopLoopingAction(),
                throwingExtraDiceView.GetDisappearAction());
            
            await action.StartActionAsync(view.FramePulse, token);

            if (token.IsCancellationRequested)
                return;
            
            // Cleared only after an uncancelled stop. A cancelled stop leaves the reference in
            // place, so a later stop plays the stop actions again.
            view.ThrowingDiceView = null;
        }
    }
}
