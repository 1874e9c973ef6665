/*
 * Stateless event reached only through Default, because its constructor is private.
 */
using BB.Controllers;

namespace BB.Slots.Common.Controllers.Events
{
    public class MachineReadyEvent : IEvent
    {
        public static readonly MachineReadyEvent Default = new MachineReadyEvent();

        private MachineReadyEvent()
        {
        }
    }
}
