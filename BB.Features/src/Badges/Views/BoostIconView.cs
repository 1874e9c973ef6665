/*
 * An icon view with no behaviour of its own. It only hands the root node and content manager to
 * UiControl, so it can be placed through SetIconView.
 */
namespace BB.Features.Badges.Views
{
    using BB.Assets;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Scene.V3;

    public class BoostIconView : UiControl, IBoostIconView
    {
        public BoostIconView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager) { }
    }
}
