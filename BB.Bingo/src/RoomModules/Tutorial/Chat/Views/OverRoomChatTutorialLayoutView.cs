/*
 * Plain UI control for the over-room chat tutorial layout; it adds nothing to its UiControl base.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Tutorial.Chat.Views
{
    internal class OverRoomChatTutorialLayoutView : UiControl, IOverRoomChatTutorialLayoutView
    {
        public OverRoomChatTutorialLayoutView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        { }
    }
}
