/*
 * Applies scale to a target: Scale takes a delta and ApplyScale an absolute value, each given min
 * and max bounds, and ScaleApplied reports the resulting Vector2D.
 */
using System;

using Monosyne;

namespace BB.Features.Utils.TransformInteractions.Common
{
    public interface IScaleApplier
    {
        event Action<Vector2D> ScaleApplied;

        Vector2D AppliedScale { get; }

        void Scale(float scaleDelta, float minScale, float maxScale);

        void ApplyScale(float scale, float minScale, float maxScale);
    }
}
