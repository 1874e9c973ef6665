/*
 * Stateless event; SlotMachineController turns it into an ExitMachineResult that completes its
 * Result task.
 */
using BB.Controllers;

namespace BB.Slots.Common.Controllers.Events
{
    public class ExitMachineEvent : IEvent
    {
        public ExitMachineEvent()
        {
        }
    }
}
