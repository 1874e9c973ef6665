/*
 * Plays a one-shot particle effect over a featured tile's purchase button. The particles node is
 * moved to the button node's position, added to that node's parent, and switched to its "play"
 * state. It stays for that state's duration and is then removed. Initialize must supply the frame
 * pulse first.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Store.Tiles.FeaturedSystem;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Store.Tabs.Boosts.Views.Animations
{
    internal class BoostTileAnimator : IBoostTileAnimator
    {
        private IFramePulse _framePulse;

        public void Initialize(IFramePulse framePulse)
        {
            _framePulse = framePulse;
        }

        public Task PlayParticlesAsync(IFeaturedSystemTileView featuredSystemTileView, ulong purchaseComponentId, IContentView particlesNode, CancellationToken token)
        {
            return GetActionToPlayParticlesAnimationOnTile(featuredSystemTileView.GetParticlesAnimationNodeWithPurchaseButtonId(purchaseComponentId),
                    particlesNode)
                .StartActionAsync(_framePulse, token)
                .WithFastCancellationSafe(token);
        }

        private static AbstractIntervalAction GetActionToPlayParticlesAnimationOnTile(ContainerNode from, IContentView particlesNode)
        {
            // The position is copied before the node is added. Because the button node and the
            // particles end up under the same container, they share a coordinate space.
            particlesNode.Content.TransformModel.Position = from.TransformModel.Position;
            // These casts throw InvalidCastException if the content is not a ControlNode or the
            // button's parent is not a ContainerNode.
            var content = (ControlNode) particlesNode.Content;
            var container = (ContainerNode) from.Parent;

            return new SequenceInterval(
                new FuncIntervalAction(() => { container.AddChild(particlesNode); }),
                new FuncIntervalAction(() => { content.ToState("play"); }),
                new EmptyIntervalAction(content.FindStateDuration("play")),
                new FuncIntervalAction(() => { container.RemoveChild(particlesNode); }));
        }
    }
}
