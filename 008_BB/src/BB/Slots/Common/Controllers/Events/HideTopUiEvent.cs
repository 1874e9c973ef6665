using BB.Controllers;
using BB.Messaging.P2P.Payloads;
using BB.Slots.Common.Flow.Data;
using BB.Slots.Common.Machine;
using BB.Slots.Common.Networking.Models.SpinResult.Settlement;

namespace BB.Slots.Common.Controllers.Events
{
    /// <summary>
    /// Carries no data; its type alone is the signal.
    /// </summary>
    internal class HideTopUiEvent : IEvent
    {
        public HideTopUiEvent()
        {
        }
    }
}
