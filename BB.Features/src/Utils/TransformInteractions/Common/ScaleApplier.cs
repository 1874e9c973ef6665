/*
 * Applies a uniform scale to a target node through a range check, re-centres the node's origin
 * against a fixed viewport rectangle, and then raises ScaleApplied so other components can follow
 * the new scale.
 */
using System;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;
using BBMathUtils = BB.Utils.MathUtils;

namespace BB.Features.Utils.TransformInteractions.Common
{
    internal class ScaleApplier : IScaleApplier
    {
        private readonly AbstractNode _targetNode;
        private readonly Rectangle _viewPort;

        public event Action<Vector2D> ScaleApplied = _ => { };

        public ScaleApplier(AbstractNode targetNode, Rectangle viewPort)
        {
            _targetNode = targetNode;
            _viewPort = viewPort;
        }

        public Vector2D AppliedScale => _targetNode.TransformModel.Scale;

        public void Scale(float scaleDelta, float minScale, float maxScale)
        {
            // The new scale is relative to ScaleX alone; for example, ScaleX 1.2 and a delta of
            // 0.1 request 1.3.
            ApplyScale(_targetNode.TransformModel.ScaleX + scaleDelta, minScale, maxScale);
        }

        public void ApplyScale(float scale, float minScale, float maxScale)
        {
            var valueInRange = BBMathUtils.GetInRange(scale, minScale, maxScale);
            // Both axes get the same value, so any earlier non-uniform scale is replaced.
            var scaleVector = new Vector2D(valueInRange, valueInRange);

            _targetNode.TransformModel.Scale = scaleVector;
            // The origin is set again after scaling, using the node's current origin.
            _targetNode.SetCenteredOrigin(_viewPort, _targetNode.TransformModel.Origin);

            // Raised on every call, even when the value did not change.
            ScaleApplied(scaleVector);
        }
    }
}
