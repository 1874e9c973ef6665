/*
 * Loads the shared symbols scene from the symbols package, with no behavior beyond SlotViewBase.
 */
using ContentSystem.Scenes;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    [SlotResource(SlotPackages.Symbols, "symbols.object")]
    public class SymbolsView : SlotViewBase, ISymbolsView
    {
        public SymbolsView(ContainerNode root, IHierarchicContentManager contentManager) 
            : base(root, contentManager)
        {
        }
    }
}
