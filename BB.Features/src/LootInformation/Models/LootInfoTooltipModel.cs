/*
 * Immutable loot-info settings: a featured-system id, a URL, and the mode that decides which of
 * them the controller uses.
 */
namespace BB.Features.LootInformation.Models
{
    public class LootInfoTooltipModel
    {
        public readonly ulong FeatureId;
        public readonly string Url;
        public readonly LootInfoMode Mode;

        public LootInfoTooltipModel(ulong featureId, string url, LootInfoMode mode)
        {
            FeatureId = featureId;
            Url = url;
            Mode = mode;
        }
    }
}
