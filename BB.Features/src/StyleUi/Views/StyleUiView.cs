/*
 * A style UI view that is simply a UI control built from a root container node and a content
 * manager.
 */
namespace BB.Features.StyleUi.Views
{
    using BB.Assets;

    using Monosyne.Content;
    using Monosyne.Scene.V3;

    internal class StyleUiView : UiControl, IStyleUiView
    {
        public StyleUiView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }
    }
}
