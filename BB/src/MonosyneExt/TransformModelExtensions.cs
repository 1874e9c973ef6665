/*
 * Copies transform state. Clone builds a new model from an existing one. Apply copies only
 * position, scale, skew, colour and origin onto an existing target.
 */
using Monosyne;
using Monosyne.Models;
using Monosyne.Scene.Nodes;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt
{
    public static class TransformModelExtensions
    {
        public static TransformModel Clone(this TransformModel target)
        {
            return new TransformModel(target);
        }

        public static void Apply(this TransformModel target, TransformModel source)
        {
            target.Position = source.Position;
            target.Scale = source.Scale;
            target.Skew = source.Skew;
            target.Color = source.Color;
            target.Origin = source.Origin;
        }
    }
}
