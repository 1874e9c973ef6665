/*
 * Returns the slot data for a given int city id.
 */
namespace BB.Slots.Common.Info
{
    public interface ISlotFactory
    {
        ISlotData GetSlotData(int cityId);
    }
}
