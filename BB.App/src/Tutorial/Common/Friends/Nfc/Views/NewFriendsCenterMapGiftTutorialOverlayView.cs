/*
 * A UI control with no behaviour of its own; it hands its root node and content manager to
 * UiControl as the gift overlay view.
 */
using BB.Assets;
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.Common.Friends.Nfc.Views
{
    public class NewFriendsCenterMapGiftTutorialOverlayView : UiControl, INewFriendsCenterMapGiftTutorialOverlayView
    {
        public NewFriendsCenterMapGiftTutorialOverlayView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
    }
}
