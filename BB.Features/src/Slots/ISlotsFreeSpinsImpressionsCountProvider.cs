/*
 * Holds a readable and writable count of slots free spins forever impressions.
 */
namespace BB.Features.Slots
{
    public interface ISlotsFreeSpinsImpressionsCountProvider
    {
        int SlotsFreeSpinsForeverImpressionsCount { get; set; }
    }
}
