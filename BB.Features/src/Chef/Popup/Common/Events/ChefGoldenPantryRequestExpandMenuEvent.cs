/*
 * Chef event with no data; callers can reuse its shared Default instance,
 * ChefGoldenPantryRequestExpandMenuEvent.Default.
 */
namespace BB.Features.Chef.Popup.Common.Events
{
    internal class ChefGoldenPantryRequestExpandMenuEvent : ChefEvent
    {
        public static readonly ChefGoldenPantryRequestExpandMenuEvent Default = new ChefGoldenPantryRequestExpandMenuEvent();
    }
}
