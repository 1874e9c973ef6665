/*
 * Exposes the current slot's city id for reading and writing.
 */
namespace BB.Slots.Common.Data
{
    public interface ISlotInfoProvider
    {
        int CityId { get; set; }
    }
}
