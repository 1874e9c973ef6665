/*
 * Chef event with no data; callers can reuse its shared Default instance,
 * ChefGoldenPantryRequestClosePageEvent.Default.
 */
namespace BB.Features.Chef.Popup.Common.Events
{
    internal class ChefGoldenPantryRequestClosePageEvent : ChefEvent
    {
        public static readonly ChefGoldenPantryRequestClosePageEvent Default = new ChefGoldenPantryRequestClosePageEvent();
    }
}
