/*
 * The four icon kinds an in-game notification can show.
 */
namespace BB.Features.InGameNotifications
{
    public enum InGameNotificationIconType
    {
        GiftBox,
        OpenGiftBox,
        BlitzyHead,
        ModeUnlocked
    }
}
