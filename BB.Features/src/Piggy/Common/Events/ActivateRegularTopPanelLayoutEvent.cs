/*
 * Data-free event exposed as one shared instance; the private constructor blocks creating any
 * other instance.
 */
using BB.Controllers;

namespace BB.Features.Piggy.Common.Events
{
    public class ActivateRegularTopPanelLayoutEvent : IEvent
    {
        public static readonly ActivateRegularTopPanelLayoutEvent Instance = new ActivateRegularTopPanelLayoutEvent();

        private ActivateRegularTopPanelLayoutEvent() { }
    }
}
