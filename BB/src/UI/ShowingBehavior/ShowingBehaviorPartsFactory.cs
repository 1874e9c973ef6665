/*
 * Builds the parts a showing behavior is assembled from. Most methods wrap the child in a new node
 * that copies the child's DrawOrder. Each returns a PartBehavior whose delegates attach the child,
 * supply an animation task (already completed when there is nothing to animate) and finally detach
 * and dispose what the method created. The animated parts drive an Animator from the frame pulse
 * of their own ControlNode wrapper. The snapshot part goes through the snapshot manager and adds
 * two delegates that toggle the snapshot's visibility for fullscreen children.
 */
using BB.Assets.Nodes;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior.Settings;
using BB.UI.Snapshots;
using System.Threading.Tasks;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.UI.ShowingBehavior
{
    public class ShowingBehaviorPartsFactory : IShowingBehaviorPartsFactory
    {
        private readonly ISnapshotManager _snapshotManager;

        public ShowingBehaviorPartsFactory(
            ISnapshotManager snapshotManager)
        {
            _snapshotManager = snapshotManager;
        }

        /// <summary>
        /// The created node is also returned through the out parameter so the caller can reach it;
        /// this part has no animation of its own.
        /// </summary>
        public IPartBehavior AnimationObject(AbstractNode child, out AnimationNode node)
        {
            var animationNode = new AnimationNode(child.Game)
            {
                DrawOrder = child.DrawOrder
            };
            node = animationNode;
            return new PartBehavior(animationNode,
                () => animationNode.AddChild(child),
                () => TaskUtils.CompletedTask,
                () =>
                {
                    animationNode.RemoveChild(child);
                    animationNode.Dispose();
                });
        }

        public IPartBehavior Scalable(AbstractNode child, ScalableSettings scalableSettings)
        {
            var node = new ScalableNode(child.Game, scalableSettings.Scales, scalableSettings.AspectRatios)
            {
                DrawOrder = child.DrawOrder
            };
            // The node is positioned through PositionToProjectionMidpoint at creation, before the
            // child is attached.
            node.PositionToProjectionMidpoint();
            return new PartBehavior(node,
                () => node.AddChild(child),
                () => TaskUtils.CompletedTask,
                () =>
                {
                    node.RemoveChild(child);
                    node.Dispose();
                });
        }

        public IPartBehavior Scale(AbstractNode child, IScalableNode scalableNode, ScaleSettings scaleSettings)
        {
            var animationNode = new ControlNode(child.Game)
            {
                DrawOrder = child.DrawOrder
            };
            var scaleAnimator = new Animator(animationNode.FramePulse);
            // Writes a uniform scale to scalableNode, which is a separate node from the
            // ControlNode wrapper being returned.
            scaleAnimator.LinearInterpolation(scaleSettings.Duration, scaleSettings.ScaleFrom, scaleSettings.ScaleTo,
                f => scalableNode.Scale = new Vector2D(f, f),
                time => scaleSettings.TimeFunction(time));
            return new PartBehavior(animationNode,
                () => animationNode.AddChild(child),
                scaleAnimator.AnimateAsync,
                () =>
                {
                    animationNode.RemoveChild(child);
                    animationNode.Dispose();
                    // The animator is disposed after its wrapper node, whose frame pulse drives
                    // it.
                    scaleAnimator.Dispose();
                });
        }

        public IPartBehavior Fade(AbstractNode child, FadeSettings fadeSettings)
        {
            // The Id is built from the child's Id; a child "popup" gives "fadeNode.popup". There
            // is no animation, so the fade stays at the initial coefficient.
            var fadeNode = new FadeNode(child.Game, fadeSettings.FadeInitialCoefficient)
            {
                Id = $"fadeNode.{child.Id}",
                DrawOrder = child.DrawOrder
            };

            return new PartBehavior(fadeNode,
                () => fadeNode.AddChild(child),
                () => TaskUtils.CompletedTask,
                () =>
                {
                    fadeNode.RemoveChild(child);
                    fadeNode.Dispose();
                });
        }

        public IPartBehavior FadeAnimated(AbstractNode child, FadeAnimationSettings settings)
        {
            // Because the fade node starts at FadeFrom, the child is drawn at that value until the
            // animator's first step.
            var fadeNode = new FadeNode(child.Game, settings.FadeFrom)
            {
                DrawOrder = child.DrawOrder
            };
            var animationNode = new ControlNode(child.Game)
            {
                DrawOrder = child.DrawOrder
            };
            var fadeAnimator = new Animator(animationNode.FramePulse);
            fadeAnimator.LinearInterpolation(settings.Duration, settings.FadeFrom, settings.FadeTo,
                f => fadeNode.Fade = f);
            fadeNode.AddOwnership(fadeAnimator);
            return new PartBehavior(animationNode,
                () =>
                {
                    // The nesting is ControlNode, then FadeNode, then the child; cleanup undoes it
                    // from the inside out.
                    animationNode.AddChild(fadeNode);
                    fadeNode.AddChild(child);
                },
                fadeAnimator.AnimateAsync,
                () =>
                {
                    fadeNode.RemoveChild(child);
                    animationNode.RemoveChild(fadeNode);
                    fadeNode.Dispose();
                    animationNode.Dispose();
                    fadeAnimator.Dispose();
                });
        }

        public IPartBehavior Move(AbstractNode child, IMovableNode movableNode, MoveSettings settings)
        {
            var animationNode = new ControlNode(child.Game)
            {
                DrawOrder = child.DrawOrder
            };
            var moveAnimator = new Animator(animationNode.FramePulse);
            // Each interpolated position is assigned to movableNode, not to the wrapper, so the
            // move can target any node inside the child.
            moveAnimator.LinearInterpolation(settings.Duration, settings.From, settings.To,
                p => movableNode.Position = p);
            return new PartBehavior(animationNode,
                () => animationNode.AddChild(child),
                moveAnimator.AnimateAsync,
                () =>
                {
                    animationNode.RemoveChild(child);
                    animationNode.Dispose();
                    moveAnimator.Dispose();
                });
        }

        public IPartBehavior CancelOnTapOutside(AbstractNode child, ContainerNode childContent,
            CancelOnTapOutsideSettings cancelOnTapOutsideSettings)
        {
            // The container receives childContent separately from the wrapped child, along with
            // the dismiss delegate to invoke.
            var node = new UpEventDelegateContainerNode(child.Game, childContent, cancelOnTapOutsideSettings.DismissAction)
            {
                DrawOrder = child.DrawOrder
            };
            return new PartBehavior(node,
                () => node.AddChild(child),
                () => TaskUtils.CompletedTask,
                () =>
                {
                    node.RemoveChild(child);
                    node.Dispose();
                });
        }

        public IPartBehavior Snapshot(ContainerNode view, AbstractNode childCanvas, SnapshotSettings snapshotSettings)
        {
            var isChildFullscreen = snapshotSettings.IsChildFullscreen;
            var touchableNode = new TouchHandlingNode(view.Game)
            {
                Id = $"touchableNode.{childCanvas.Id}",
                DrawOrder = childCanvas.DrawOrder
            };
            // The touch node wraps the child canvas here at creation, not in the attach delegate,
            // so it already holds the canvas when the snapshot manager shows it.
            touchableNode.AddChild(childCanvas);
            // The third delegate hides and the fourth re-shows the snapshot, and both act only
            // when the child is fullscreen; the last delegate hides it through the manager and
            // disposes the touch node.
            return new PartBehavior(view,
                () => _snapshotManager.Show(view, touchableNode, snapshotSettings),
                () => Task.CompletedTask,
                () => SetSnapshotVisibilityIfFullscreen(view, touchableNode, isChildFullscreen, isVisible: false),
                () => SetSnapshotVisibilityIfFullscreen(view, touchableNode, isChildFullscreen, isVisible: true),
                () =>
                {
                    _snapshotManager.Hide(view, touchableNode);
                    touchableNode.RemoveChild(childCanvas);
                    touchableNode.Dispose();
                });
        }

        public IPartBehavior Add(ContainerNode view, AbstractNode childCanvas)
        {
            // No wrapper is created; removal detaches the child but disposes nothing.
            return new PartBehavior(view,
                () => view.AddChild(childCanvas),
                () => TaskUtils.CompletedTask,
                () => view.RemoveChild(childCanvas));
        }

        private void SetSnapshotVisibilityIfFullscreen(ContainerNode root, AbstractNode view, bool isFullscreen,
            bool isVisible)
        {
            // For children that are not fullscreen this does nothing, and a null snapshot from the
            // manager is skipped.
            if (isFullscreen)
            {
                var snapshot = _snapshotManager.Get(root, view);
                snapshot?.SetVisibility(isVisible);
            }
        }
    }
}
