/*
 * Tooltip kinds, numbered so that None is zero and therefore the default value.
 */
namespace BB.Bingo.RoomBasis.Bff.Tooltips
{
    public enum ModeSelectorTooltipType
    {
        None = 0,
        CardDiscount = 1,
        Piggy = 2,
    }
}
