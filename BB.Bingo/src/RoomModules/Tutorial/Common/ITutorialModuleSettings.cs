/*
 * Declares settings for whether the friends-in-chat tutorial is available and for a minimum
 * seconds-till-round-start value.
 */
namespace BB.Bingo.RoomModules.Tutorial.Common
{
    internal interface ITutorialModuleSettings
    {
        bool IsFriendsInChatTutorialAvailable { get; }

        int MinSecondsTillRoundStarts { get; }
    }
}
