/*
 * Sets a collections label's collected and total amounts and its city tier.
 */
using BB.Features.City.Models;

namespace BB.App.Map.Labels
{
    public interface ICollectionsLabelUpdater
    {
        void SetCollected(int collectedAmount, int totalAmount);
        void SetTier(CityTier tier);
    }
}
