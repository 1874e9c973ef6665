/*
 * Public text indicator that passes any string straight to the base class's protected text setter.
 */
using BB.Features.Chef.Common.Indicators.Base;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.Indicators
{
    public class TextIndicator : TextIndicatorBase
    {
        public TextIndicator(AbstractNode rootNode, string nodeId) : base(rootNode, nodeId)
        {
        }

        public void SetText(string text)
        {
            SetTextInternal(text);
        }
    }
}
