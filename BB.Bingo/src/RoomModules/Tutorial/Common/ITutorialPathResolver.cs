/*
 * Declares the chat tutorial bundle id and path getters for its overlay and its view.
 */
namespace BB.Bingo.RoomModules.Tutorial.Common
{
    internal interface ITutorialPathResolver
    {
        string ChatTutorialBundleId { get; }

        string GetChatTutorialOverlayPath();

        string GetChatTutorialViewPath();
    }
}
