/*
 * Wraps the root node in a UiControl and builds a LoadingBarComponent over the same node, exposed
 * through INewFriendsCenterLoadingBarView for callers to drive.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Features.Views.Components;

namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendsCenterLoadingBarView : UiControl, INewFriendsCenterLoadingBarView
    {
        public NewFriendsCenterLoadingBarView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            LoadingBarComponent = new LoadingBarComponent(rootNode);
        }

        public ILoadingBarComponent LoadingBarComponent { get; }
    }
}
