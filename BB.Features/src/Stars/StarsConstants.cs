/*
 * Holds the maximum number of stars, 3, which is compiled into callers because it is a constant.
 */
namespace BB.Features.Stars
{
    public static class StarsConstants
    {
        public const int MaxStarsNumber = 3;
    }
}
