/*
 * Internal event that carries no data; each instance is created with new.
 */
using BB.Controllers;

namespace BB.Slots.Common.Controllers.Events
{
    internal class HideTopUiEvent : IEvent
    {
        public HideTopUiEvent()
        {
        }
    }
}
