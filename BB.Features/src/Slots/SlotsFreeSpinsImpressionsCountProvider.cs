/*
 * Holds one settable free-spins impressions count, which is zero until written.
 */
namespace BB.Features.Slots
{
  public class SlotsFreeSpinsImpressionsCountProvider : ISlotsFreeSpinsImpressionsCountProvider
  {
    public int SlotsFreeSpinsForeverImpressionsCount { get; set; }
  }
}
