/*
 * Looks up a node whose id is the symbol name in the draw-order scene and returns that node's
 * DrawOrder. For example, an unknown symbol gets 0.
 */
using BB.Assets;
using ContentSystem.Scenes;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    [SlotResource(SlotPackages.Symbols, "draw_order.object")]
    public class SymbolsDrawOrderView : SlotViewBase, ISymbolsDrawOrderView
    {
        public SymbolsDrawOrderView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
        }

        public int GetDrawOrder(string symbol)
        {
            return Content.FindById(symbol)?.DrawOrder ?? 0;
        }
    }
}
