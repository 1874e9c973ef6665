/*
 * Fades a node's alpha linearly between two byte levels over a duration. Each value change keeps
 * the node's red, green and blue and writes the truncated alpha, so the midpoint of 0 to 255 gives
 * 127.
 */
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.MonosyneExt.Actions
{
    public abstract class FadeActionBase : InterpolateIntervalAction<float>
    {
        private readonly AbstractNode _node;

        protected FadeActionBase(AbstractNode node, int durationMs, byte start, byte end)
        {
            _node = node;
            WithParameters(durationMs, start, end, MathHelper.LinearInterpolation);
            ValueChange += OnValueChanged;
        }

        private void OnValueChanged(float v)
        {
            var c = _node.TransformModel.Color;
            _node.TransformModel.Color = new Color(c.R, c.G, c.B, (byte)v);
        }
    }
}
