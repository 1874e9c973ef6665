/*
 * Declares a content view that places nodes in rows, either one at a time into a given row index
 * or all at once following an IGridTemplate.
 */
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Features.Rewards.UIControls.GridLayout
{
    public interface IGridLayoutControl : IContentView
    {
        void AddElement(AbstractNode element, int rowIndex);
        void Fill(System.Collections.Generic.IEnumerable<AbstractNode> views, IGridTemplate template);
    }
}
