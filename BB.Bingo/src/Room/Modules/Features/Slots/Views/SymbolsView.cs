/*
 * Finds symbol nodes in the view's content by id, adding the prefix "symbol" for static nodes and
 * "anim_symbol" for animated ones; for example, instance "7" resolves to "anim_symbol7".
 */
using BB.Assets;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Bingo.Room.Modules.Features.Slots.Views
{
    internal class SymbolsView : UiControl, ISymbolsView
    {
        public SymbolsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        public AbstractNode GetStaticSymbol(string instanceName)
        {
            return Content.FindById<AbstractNode>($"symbol{instanceName}");
        }

        public ControlNode GetAnimatedSymbol(string instanceName)
        {
            return Content.FindById<ControlNode>($"anim_symbol{instanceName}");
        }

        public AbstractNode GetBlurredSymbol(string instanceName)
        {
            return null;
        }
    }
}
