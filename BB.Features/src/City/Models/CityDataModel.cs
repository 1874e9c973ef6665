/*
 * Per-city data bundle; the optional card sale and carousel state may be null, and HasCityFeature
 * needs a carousel state with a nonzero FeatureId.
 */
namespace BB.Features.City.Models
{
    public class CityDataModel
    {
        public CityCardsSaleModel CardsSale;
        public CarouselStateModel CarouselState;

        public int MinBet;
        public int TotalMinBet;
        public bool IsEarlyAccessPurchased;

        public bool CardsSaleAvailable => CardsSale != null;
        public bool CarouselStateAvailable => CarouselState != null;
        public bool HasCityFeature => CarouselStateAvailable && CarouselState.FeatureId != 0;
    }
}
