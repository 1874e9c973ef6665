/*
 * Plays a one-shot particle effect at the node that a featured tile links to a purchase button id.
 * The particles node is moved to that node's position, added to the node's parent, switched to its
 * "play" state, kept there for that state's duration and then removed. The animation runs on the
 * frame pulse given to Initialize and can be cancelled through the token.
 */
using BB.Features.Store.Tiles.FeaturedSystem;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.Store.Tabs.PowerUps.Views.Animations
{
    internal class PowerUpsTileAnimator : IPowerUpsTileAnimator
    {
        private IFramePulse _framePulse;

        public void Initialize(IFramePulse framePulse)
        {
            _framePulse = framePulse;
        }

        public Task PlayParticlesAsync(IFeaturedSystemTileView featuredSystemTileView, ulong purchaseComponentId, IContentView particlesNode, CancellationToken token)
        {
            return GetActionToPlayParticlesAnimationOnTile(featuredSystemTileView.GetParticlesAnimationNodeWithPurchaseButtonId(purchaseComponentId), particlesNode)
                    .StartActionAsync(_framePulse, token)
                .WithFastCancellationSafe(token);
        }

        private static AbstractIntervalAction GetActionToPlayParticlesAnimationOnTile(ContainerNode from, IContentView particlesNode)
        {
            // The position is copied when the action is built, not when it runs. Copying the
            // source's local position fits because the particles are added to the same parent.
            particlesNode.Content.TransformModel.Position = from.TransformModel.Position;

            // The casts run before any action starts; content that is not a ControlNode, or a
            // parent that is not a ContainerNode, throws here.
            var flyNode = (ControlNode)particlesNode.Content;
            var fromContainer = (ContainerNode)from.Parent;
            return new SequenceInterval(
                new FuncIntervalAction(() => { fromContainer.AddChild(particlesNode); }),
                new FuncIntervalAction(() => { flyNode.ToState("play"); }),
                new EmptyIntervalAction(flyNode.FindStateDuration("play")),
                new FuncIntervalAction(() => { fromContainer.RemoveChild(particlesNode); })
            );
        }
    }
}
