/*
 * Eight frame colors numbered zero to seven; Green is zero and therefore the default.
 */
namespace BB.Features.Albums.Common.Communication
{
    public enum FrameColor
    {
        Green = 0,
        Pink = 1,
        Orange = 2,
        Blue = 3,
        Red = 4,
        Violet = 5,
        Yellow = 6,
        Cyan = 7
    }
}
