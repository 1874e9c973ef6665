/*
 * Navigation direction, Forward zero and Back one, returned when the holder's current state is
 * set.
 */
namespace BB.Features.Albums.Common.Layout
{
    public enum NavigationDirection
    {
        Forward,
        Back,
    }
}
