/*
 * Badge kinds; None is listed first, so it is the enum's default value.
 */
namespace BB.Features.Badges
{
    public enum BadgeType
    {
        None, 
        RoomEvent,
        MegaEvent,
        FreeRound,
        PostcardFreeRound,
        Quest,
        Sale,
        Boost,
        Bonus,
        ClosingSoon
    }
}
