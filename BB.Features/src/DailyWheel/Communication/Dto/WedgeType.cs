/*
 * Lists the wedge kinds; values start at 1, so default(WedgeType) is 0 and matches no member.
 */
namespace BB.Features.DailyWheel.Communication.Dto
{
    public enum WedgeType
    {
        Regular = 1,
        Black = 2,
        White = 3
    }
}
