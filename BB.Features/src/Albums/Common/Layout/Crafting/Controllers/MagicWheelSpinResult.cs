/*
 * Outcome of a wheel spin; BadResponse is zero, so an unset result equals BadResponse.
 */
namespace BB.Features.Albums.Common.Layout.Crafting.Controllers
{
    public enum MagicWheelSpinResult
    {
        BadResponse = 0,
        MalformedData = 1,
        Completed = 2,
        Cancelled = 3,
    }
}
