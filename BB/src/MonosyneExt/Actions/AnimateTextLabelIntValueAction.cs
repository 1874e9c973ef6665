/*
 * Counts an integer up or down on a text node. The base interpolation produces the current value,
 * and each update formats it and writes it as the node's text. Formatting can use a numeric format
 * string and a composite template.
 */
using System;
using System.Globalization;
using BB.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Actions
{
    public class AnimateTextLabelIntValueAction : InterpolateIntervalAction<int>
    {
        private readonly AbstractTextRendererNode _textNode;
        private readonly string _template;
        private readonly bool _isTemplateUsed;
        private readonly string _format;

        public AnimateTextLabelIntValueAction(AbstractTextRendererNode textNode,
            int startValue,
            int endValue,
            float duration,
            Func<int, int, float, int> interpolationFunc,
            string template = null,
            string format = null)
        {
            _textNode = textNode;
            DurationInMilliseconds = duration;
            InterpolateFunction = interpolationFunc;
            StartValue = startValue;
            EndValue = endValue;
            // The "{0}" fallback is never applied, since the template is used only when one was
            // passed.
            _isTemplateUsed = template != null;
            _template = template ?? "{0}";
            _format = format;
        }

        /// <summary>
        /// The form without an interpolation function counts linearly (Pirate's progress state view).
        /// </summary>
        public AnimateTextLabelIntValueAction(AbstractTextRendererNode textNode, int startValue, int endValue, float duration)
            : this(textNode, startValue, endValue, duration, Monosyne.Utils.MathHelper.LinearIntInterpolationDelegate)
        {
        }

        protected override bool Update(float elapsedtime, float lastupdatetime)
        {
            var retVal = base.Update(elapsedtime, lastupdatetime);

            // A format string is applied with the invariant culture; without one, plain ToString
            // uses the current culture. Template "x{0}" with format "N0" turns 1234 into "x1,234".
            var valueToSet = !_format.IsNullOrEmpty() ? Value.ToString(_format, CultureInfo.InvariantCulture) : Value.ToString();

            _textNode.SetText(_isTemplateUsed ? string.Format(_template, valueToSet) : valueToSet);

            return retVal;
        }
    }
}
