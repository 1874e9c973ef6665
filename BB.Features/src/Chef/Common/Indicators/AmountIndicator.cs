/*
 * Shows a whole number, with an optional prefix, in a text node and blanks the node when the value
 * is below a minimum.
 */
using BB.Features.Chef.Common.Indicators.Base;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.Indicators
{
    public class AmountIndicator : TextIndicatorBase
    {
        public const string CharXLower = "x";
        public const string CharXUpper = "X";

        private const int DefaultMinVisibleValue = 0;

        private readonly string _prefix;
        private readonly int _minVisibleValue;

        public AmountIndicator(AbstractNode rootNode, string nodeId, int minVisibleValue = DefaultMinVisibleValue, string prefix = "")
            : base(rootNode, nodeId)
        {
            _prefix = prefix;
            _minVisibleValue = minVisibleValue;
        }

        public void SetValue(long value)
        {
            // For example, with minimum 1 and prefix "x", 0 clears the text and 1200 shows "x"
            // followed by the comma-separated form of 1200. With the default minimum 0, only
            // negative values are blanked.
            if (value < _minVisibleValue)
            {
                SetTextInternal(string.Empty);
            }
            else
            {
                SetTextInternal(_prefix + value.ToCommaSeparatedString());
            }
        }
    }
}
