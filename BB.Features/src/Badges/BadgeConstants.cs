/*
 * Holds the two badge captions; the mega caption is split over two lines.
 */
namespace BB.Features.Badges
{
    using BB.Utils;

    public class BadgeConstants
    {
        public const string EventText = "EVENT!";
        public static readonly string MegaEventText = "MEGA" + StringConstants.NewLine + "EVENT!";
    }
}
