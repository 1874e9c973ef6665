/*
 * Holds a settable flag for whether the slots new-location tooltip is available; it is false until
 * set.
 */
namespace BB.Features.SlotsNewLocation
{
  public class SlotsNewLocationTooltipSettings : ISlotsNewLocationTooltipSettings
  {
    public bool IsTooltipAvailable { get; set; }
  }
}
