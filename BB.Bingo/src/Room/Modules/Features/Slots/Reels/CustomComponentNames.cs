/*
 * Holds a shared component name string, so callers match it through one constant.
 */
namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    public static class CustomComponentNames
    {
        public const string OffsetIndex = "OffsetApplied";
    }
}
