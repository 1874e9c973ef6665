/*
 * Bundles the four model lists that one factory pass builds from a dock configuration, and keeps
 * that source configuration in Legacy.
 */
using System.Collections.Generic;
using BB.Features.FeaturedDocks;

namespace BB.Features.Facelift.UserInterface.Featured.Models
{
    public class FeaturedConfigurationModel
    {
        public readonly IReadOnlyList<FeaturedCityModel> FeaturedCities;
        public readonly IReadOnlyList<FeaturedCityModel> DeckCities;
        public readonly IReadOnlyList<FeaturedMetaEventModel> MetaEvents;
        public readonly IReadOnlyList<FeaturedMetaFeatureModel> MetaFeatures;
        
        public FeaturedConfigurationModel(IReadOnlyList<FeaturedCityModel> featuredCities, IReadOnlyList<FeaturedCityModel> deckCities, IReadOnlyList<FeaturedMetaEventModel> metaEvents, IReadOnlyList<FeaturedMetaFeatureModel> metaFeatures)
        {
            FeaturedCities = featuredCities;
            DeckCities = deckCities;
            MetaEvents = metaEvents;
            MetaFeatures = metaFeatures;
        }

        /// <summary>
        /// Legacy is the only settable member; the factory assigns it the configuration the lists
        /// were built from, after construction.
        /// </summary>
        public FeaturedDockConfiguration Legacy { get; set; }
    }
}
