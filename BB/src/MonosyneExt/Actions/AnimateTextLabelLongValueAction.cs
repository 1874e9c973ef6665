/*
 * Counts a long value on a text node. The base interpolation yields the current value, and each
 * update writes it through a formatting function. One constructor builds that function from an
 * optional composite template; the other takes it directly.
 */
using System;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class AnimateTextLabelLongValueAction : InterpolateIntervalAction<long>
    {
        private readonly AbstractTextRendererNode _textNode;
        private readonly Func<long, string> _formatFunc;

        /// <summary>
        /// The lambda captures the template. With null it falls back to plain ToString; 1500 with
        /// template "{0} pts" shows "1500 pts".
        /// </summary>
        public AnimateTextLabelLongValueAction(AbstractTextRendererNode textNode,
            long startValue,
            long endValue,
            float duration,
            Func<long, long, float, long> interpolationFunc,
            string template = null)
            : this(textNode, startValue, endValue, duration, interpolationFunc,
                v => template != null ? string.Format(template, v) : v.ToString())
        {
        }

        public AnimateTextLabelLongValueAction(AbstractTextRendererNode textNode,
            long startValue,
            long endValue,
            float duration,
            Func<long, long, float, long> interpolationFunc,
            Func<long, string> formatFunc)
        {
            _textNode = textNode;
            DurationInMilliseconds = duration;
            InterpolateFunction = interpolationFunc;
            StartValue = startValue;
            EndValue = endValue;
            _formatFunc = formatFunc;
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var retVal = base.Update(elapsedtime, lastupdatetime);
            // The text is rewritten on every update, whether or not the value changed.
            _textNode.SetText(_formatFunc(Value));
            return retVal;
        }
    }
}
