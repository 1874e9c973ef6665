/*
 * Narrows the node lookup to text renderer nodes and gives subclasses a single protected method
 * that replaces the displayed text.
 */
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.Indicators.Base
{
    public abstract class TextIndicatorBase : NodeIndicatorBase<AbstractTextRendererNode>
    {
        protected TextIndicatorBase(AbstractNode rootNode, string nodeId) : base(rootNode, nodeId)
        {
        }

        protected void SetTextInternal(string text)
        {
            Node.SetText(text);
        }
    }
}
