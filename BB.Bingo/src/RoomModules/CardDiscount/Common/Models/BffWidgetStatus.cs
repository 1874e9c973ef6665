/*
 * Widget states named like the widget view's Activate, Deactivate and Hide calls.
 */
namespace BB.Bingo.RoomModules.CardDiscount.Common.Models
{
    enum BffWidgetStatus
    {
        Activated,
        Deactivated,
        Hidden
    }
}
