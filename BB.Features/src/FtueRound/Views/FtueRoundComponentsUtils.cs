/*
 * Helpers shared by the tutorial views. AttachEffectModal places an effect control at a world
 * position, shows it, and returns a handle whose disposal hides it. GetWorldCenteredPosition
 * computes a node's centre in world coordinates.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.FtueRound.Views
{
    public static class FtueRoundComponentsUtils
    {
        public static IDisposable AttachEffectModal(ControlNode effectControl, Vector2D position)
        {
            // The world position is converted through the parent, because TransformModel.Position
            // is expressed in the parent's space.
            effectControl.TransformModel.Position = effectControl.Parent.CalculateWorldToLocal(position);
            effectControl.ToState("show");

            return new Disposable(() =>
            {
                effectControl.ToState("hide");
            });
        }

        public static Vector2D GetWorldCenteredPosition(AbstractNode target)
        {
            // Converts the node's local position to world through its parent, then adds its
            // bounding rect midpoint to reach the centre.
            return target.Parent.CalculateLocalToWorld(target.TransformModel.Position) + target.BoundingRect.GetMidpoint();
        }
    }
}
