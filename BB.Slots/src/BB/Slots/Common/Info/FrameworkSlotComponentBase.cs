/*
 * Base type that framework component registrations are constrained to.
 */
namespace BB.Slots.Common.Info
{
    public abstract class FrameworkSlotComponentBase : SlotComponentBase
    {
        protected FrameworkSlotComponentBase()
        {
        }
    }
}
