/*
 * Chef event with no data; callers can reuse its shared Default instance.
 */
namespace BB.Features.Chef.Popup.Common.Events
{
    internal class ChefGoldenPantryMenuReadyEvent : ChefEvent
    {
        public static readonly ChefGoldenPantryMenuReadyEvent Default = new ChefGoldenPantryMenuReadyEvent();
    }
}
