/*
 * Base type that loose component registrations are constrained to.
 */
namespace BB.Slots.Common.Info
{
    public abstract class LooseSlotComponentBase : SlotComponentBase
    {
        protected LooseSlotComponentBase()
        {
        }
    }
}
