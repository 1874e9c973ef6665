/*
 * Plain public fields for the feature configuration received over the network: the trigger
 * threshold and the impression limit.
 */
namespace BB.Slots.Features.FreeSpinsForever.Common.Networking.Dto
{
    public class FreeSpinsForeverConfigurationDto
    {
        public int triggerThreshold;
        public int poImpressionLimit;
    }
}
