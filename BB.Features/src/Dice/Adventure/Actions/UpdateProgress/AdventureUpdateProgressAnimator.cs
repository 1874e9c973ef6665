/*
 * Builds and runs the animation for an adventure progress tile as one action tree driven by the
 * view's frame pulse. The fly item is parented to the meeple's rewards placeholder while the
 * landed tile and the fly item play together. It is then detached, and only then does the goal
 * react. When the mission changed, the goal hides and the bar moves to its reset edge. Otherwise
 * the goal runs an increase or decrease movement and the bar moves to the context's current value.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Adventure.Data;
using BB.Features.Dice.Adventure.Sounds;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using BB.Features.Dice.Communication.Models.GetData;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Dice.Adventure.Actions.UpdateProgress
{
    internal class AdventureUpdateProgressAnimator : IAdventureUpdateProgressAnimator
    {
        private readonly IAdventureMinigameContext _context;

        public AdventureUpdateProgressAnimator(IAdventureMinigameContext context)
        {
            _context = context;
        }

        public Task AnimateProgressAsync(
            UpdateProgressSkinType skinType,
            IAdventureMinigameView view,
            IAdventureUpdateProgressFlyItemView flyItemView,
            bool isIncrease,
            bool isMissionChanged,
            CancellationToken token)
        {
            // Set before any action is built, so the claim animation uses the tile's skin.
            flyItemView.SetSkinType(skinType);

            AbstractAction changeProgressAction;
            if (isMissionChanged)
            {
                // Example: an Increase-type bar with Min 0 and Max 10 animates to 0, while any
                // other type animates to 10.
                var targetValue = _context.ProgressBar.UpdateProgressType == UpdateProgressType.Increase ? _context.ProgressBar.Min : _context.ProgressBar.Max;

                var hideAction = view.Goal.GetHideAction(skinType);
                
                changeProgressAction = GetChangeProgressAction(view, hideAction, targetValue);
            }
            else
            {
                // Read from the context, which the calling handlers update with SetProgress before
                // calling this method.
                var currentValue = _context.ProgressBar.Current;
                var movementAction = isIncrease ? 
                    view.Goal.GetIncreaseAction(skinType) 
                    : view.Goal.GetDecreaseAction(skinType);

                changeProgressAction = GetChangeProgressAction(view, movementAction, currentValue);
            }

            var rewardsPlaceholder = view.Meeple.RewardsPlaceholder;
            // The tile index and the goal actions are read now, while the tree is built, not when
            // its steps run.
            var playAnimationAction = new Sequence(
                // 1. Add flying item to meeple placeholder node, so it is synced by position with the moving meeple
                new FuncAction(() => rewardsPlaceholder.AddChild(flyItemView)),
                // 2. Play tile animation and animation of fly item
                new Parallel(
                    view.Board.GetTile(_context.CurrentTileIndex).GetOnLandAction(),
                    flyItemView.GetClaimRewardAction()
                ),
                // 3. Remove flying item from meeple placeholder node
                new FuncAction(() => rewardsPlaceholder.RemoveChild(flyItemView)),
                // 4. Execute update goal progress action with custom target value
                changeProgressAction
            );
            
            // The tree runs on view.FramePulse with the caller's token. The returned task is what
            // the handlers await before disposing the fly item.
            return ActionUtils.StartActionAsync(playAnimationAction, view.FramePulse, token);
        }

        /// <summary>
        /// Runs the goal's own action alongside a bar change that starts after
        /// UpdateProgressDelayMs and lasts UpdateProgressDurationMs, with the sound starting
        /// together with the bar. Example: a delay of 200 and a duration of 500 move the bar from
        /// 200 ms to 700 ms, while changeGoalProgressAction starts at 0.
        /// </summary>
        private AbstractAction GetChangeProgressAction(
            IAdventureMinigameView view, 
            AbstractAction changeGoalProgressAction,
            int progress)
        {
            // Both casts throw InvalidCastException if the view's sound player or the context's UI
            // config is not the adventure type.
            var soundPlayer = (IAdventureSoundPlayer) view.SoundPlayer;
            var uiConfig = (AdventureUiConfig) _context.UiConfig;
            
            return new Parallel(
                new Sequence(
                    new EmptyIntervalAction(uiConfig.UpdateProgressDelayMs),
                    new Parallel(
                        view.Goal.GetChangeProgressAction(progress, uiConfig.UpdateProgressDurationMs),
                        new FuncAction(soundPlayer.PlayUpdateGoalProgressSound)
                    )
                ),
                changeGoalProgressAction
            );
        }
    }
}
