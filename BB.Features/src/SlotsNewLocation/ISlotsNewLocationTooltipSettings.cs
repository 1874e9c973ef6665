/*
 * A readable and writable flag telling whether the slots new-location tooltip is available.
 */
namespace BB.Features.SlotsNewLocation
{
    public interface ISlotsNewLocationTooltipSettings
    {
        bool IsTooltipAvailable { get; set; }
    }
}
