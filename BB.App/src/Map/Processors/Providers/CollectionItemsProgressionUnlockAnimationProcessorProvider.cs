/*
 * Supplies the unlock animation processors used for collection-items-progression cities. Each
 * Create call invokes both injected factories, the progress one with the city id. The unlock
 * processor comes first in the array and the progress processor second.
 */
using System;
using BB.App.Map.Processors.Animation;

namespace BB.App.Map.Processors.Providers
{
    public class CollectionItemsProgressionUnlockAnimationProcessorProvider : IUnlockAnimationProcessorProvider
    {
        private readonly Func<CollectionItemsProgressionCityUnlockAnimationProcessor> _cityUnlockAnimationProcessor;
        private readonly Func<int, CollectionItemsProgressionCityProgressAnimationProcessor> _cityProgressAnimationProcessor;


        public CollectionItemsProgressionUnlockAnimationProcessorProvider(
            Func<CollectionItemsProgressionCityUnlockAnimationProcessor> cityUnlockAnimationProcessor,
            Func<int, CollectionItemsProgressionCityProgressAnimationProcessor> cityProgressAnimationProcessor
        )
        {
            _cityUnlockAnimationProcessor = cityUnlockAnimationProcessor;
            _cityProgressAnimationProcessor = cityProgressAnimationProcessor;
        }


        /// <summary>
        /// The array order is the reverse of UnlockAnimationProcessorProvider, which puts the
        /// city-specific stars processor before the unlock processor.
        /// </summary>
        public IUnlockAnimationProcessor[] Create(int cityId)
        {
            return new IUnlockAnimationProcessor[]
            {
                _cityUnlockAnimationProcessor(),
                _cityProgressAnimationProcessor(cityId)
            };
        }
    }
}
