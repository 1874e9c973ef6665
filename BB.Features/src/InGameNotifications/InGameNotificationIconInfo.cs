/*
 * Describes which icon a notification shows; the constructor is protected, so instances come from
 * the static factory methods or subclasses. GiftBox, BlitzyHead and OpenGiftBox carry zero for
 * both mode fields, and only CreateModeUnlocked passes a caller-supplied mode index and mode
 * count.
 */
namespace BB.Features.InGameNotifications
{
    public class InGameNotificationIconInfo
    {
        public readonly InGameNotificationIconType IconType;

        public readonly int ModeIndex;

        public readonly int ModesCount;

        protected InGameNotificationIconInfo(InGameNotificationIconType iconType, int modeIndex, int modesCount)
        {
            IconType = iconType;
            ModeIndex = modeIndex;
            ModesCount = modesCount;
        }

        public static InGameNotificationIconInfo CreateGiftBox()
        {
            return new InGameNotificationIconInfo(InGameNotificationIconType.GiftBox, 0, 0);
        }

        public static InGameNotificationIconInfo CreateBlitzyHead()
        {
            return new InGameNotificationIconInfo(InGameNotificationIconType.BlitzyHead, 0, 0);
        }

        public static InGameNotificationIconInfo CreateOpenGiftBox()
        {
            return new InGameNotificationIconInfo(InGameNotificationIconType.OpenGiftBox, 0, 0);
        }

        /// <summary>
        /// Both values are stored as given; no check ties modeIndex to modesCount.
        /// </summary>
        public static InGameNotificationIconInfo CreateModeUnlocked(int modeIndex, int modesCount)
        {
            return new InGameNotificationIconInfo(InGameNotificationIconType.ModeUnlocked, modeIndex, modesCount);
        }
    }
}
