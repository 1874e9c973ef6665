/*
 * Slot view for a single symbol that adds nothing to SlotViewBase.
 */
using ContentSystem.Scenes;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    public class SymbolView : SlotViewBase, ISymbolView
    {
        public SymbolView(ContainerNode root, IHierarchicContentManager contentManager)
            : base(root, contentManager)
        {
        }
    }
}
