/*
 * Argument-free event with one shared instance, Default; the private constructor prevents creating
 * others.
 */
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    public class CloseKitchenRequestEvent : IEvent
    {
        public static readonly CloseKitchenRequestEvent Default = new CloseKitchenRequestEvent();

        private CloseKitchenRequestEvent()
        {
        }
    }
}
