/*
 * Paths for the discount widget and tooltip views.
 */
namespace BB.Bingo.RoomModules.CardDiscount.Common
{
    interface ICardDiscountPathResolver
    {
        string ResolveBffWidgetPath();
        string ResolveBffTooltipPath();
    }
}
