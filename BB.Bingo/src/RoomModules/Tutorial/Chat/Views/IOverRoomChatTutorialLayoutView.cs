using BB.Assets;

namespace BB.Bingo.RoomModules.Tutorial.Chat.Views
{
    /// <summary>
    /// The container over the room that the chat tutorial uses as its overlay.
    /// </summary>
    internal interface IOverRoomChatTutorialLayoutView : IContentView
    {
    }
}
