/*
 * Plays the flight of a powerup from its icon to a card square as one action sequence, driven by
 * the frame pulse of the side's flying placeholder. First it waits a delay that grows with the
 * order, then it adds the fly view to the placeholder. Next it runs the view's fly action and a
 * linear move from the icon to the square container, both with the same duration. It then hands
 * the view over to the square and runs the landing action. The cancellation token passed in is
 * handed to the action runner with the sequence.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Assets;
using BB.MonosyneExt.Actions;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using BB.MonosyneExt.Utils;
using Monosyne.Utils;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Updaters
{
    internal abstract class PvpPowerupFlyAnimatorBase : IPvpPowerupFlyAnimator
    {
        protected abstract ContainerNode FlyingPlaceholder { get; }

        public Task AnimateAsync(PvpSquareModel squareModel, AbstractNode iconNode, IPvpFlyPowerupModifierView flyView, IPvpSquareComponent squareComponent, int order, CancellationToken token)
        {
            // The fly action is fetched once so that the move below can use its duration.
            var flyAction = flyView.GetFlyAction();

            // The delay spreads out several flights. Example: with FlyDelayDurationMs of 100 and
            // an order of 3, the view starts after 300 ms, and order 0 starts at once.
            return ActionUtils.StartActionAsync(new Sequence(
                    new EmptyIntervalAction(flyView.FlyDelayDurationMs * order),

                    new FuncAction(() => FlyingPlaceholder.AddChild(flyView), true),

                    new Monosyne.Actions.Parallel(
                        flyAction,

                        new MoveFromToObjectAction(flyView.Content, iconNode, squareComponent.Container)
                            .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                            .WithTimeFunction(Tweeners.Linear.LinearOnUnitIntervalDelegate)
                            .WithDuration(flyAction.DurationInMilliseconds)
                    ),

                    new FuncAction(() => {
                        // This runs only after both parallel actions end, so the view reaches the
                        // square before it is handed over.
                        SetModifier(squareModel, flyView, squareComponent);
                    }, true),

                    flyView.GetLandAction()
                ),
                NodeUtils.GetFramePulse(FlyingPlaceholder),
                token
            );
        }

        private void SetModifier(PvpSquareModel squareModel, IContentView flyView, IPvpSquareComponent squareComponent)
        {
            // The text style depends on both the current and the previous modifier. A Jack that
            // replaces a Hammer can therefore look different from a plain Jack.
            squareComponent.SetTextStyle(squareModel.Modifier.Type, squareModel.PreviousModifier.Type);

            // Detach removes the view from the placeholder so it can be given to the square.
            FlyingPlaceholder.RemoveChild(flyView, ComponentRemoveMode.Detach);

            squareComponent.SetModifier(flyView);

            // This reads the content's parent as it is after SetModifier, so it must stay after
            // that call. The square container's world position is turned into that parent's local
            // space, so the view sits on the square.
            flyView.Content.TransformModel.Position = flyView.Content.Parent.CalculateWorldToLocal(squareComponent.Container.TransformModel.WorldTransform.Position);
        }
    }
}
