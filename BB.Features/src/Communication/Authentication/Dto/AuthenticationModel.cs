/*
 * Two enums in the authentication DTO namespace, each numbered explicitly from one.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public enum MilestoneWinType
    {
        General = 1,
        Jackpot = 2
    }

    public enum MobileLayoutType
    {
        GreenArrow = 1,
        PreviewCards = 2
    }
}
