using BB.Controllers;

namespace BB.Bingo.RoomModules.Tutorial.Chat.Events
{
    /// <summary>
    /// Published when 'Chat Tutorial' is completed.
    /// </summary>
    internal class ChatTutorialCompletedEvent: IEvent
    {}
}
