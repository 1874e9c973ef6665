/*
 * Supplies the unlock animation processors for cities with stars. Each Create call invokes both
 * injected factories. The stars processor, built with the city id, comes first in the array and
 * the city unlock processor second.
 */
using System;
using BB.App.Map.Processors.Animation;

namespace BB.App.Map.Processors.Providers
{
    public class UnlockAnimationProcessorProvider : IUnlockAnimationProcessorProvider
    {
        private readonly Func<int, StarsAnimationProcessor> _starsAnimationProcessorFactory;
        private readonly Func<CityWithStarsUnlockAnimationProcessor> _cityUnlockAnimationProcessor;

        public UnlockAnimationProcessorProvider(
            Func<int, StarsAnimationProcessor> starsAnimationProcessorFactory,
            Func<CityWithStarsUnlockAnimationProcessor> cityUnlockAnimationProcessor
        )
        {
            _starsAnimationProcessorFactory = starsAnimationProcessorFactory;
            _cityUnlockAnimationProcessor = cityUnlockAnimationProcessor;
        }

        public IUnlockAnimationProcessor[] Create(int cityId)
        {
            return new IUnlockAnimationProcessor[]
            {
                _starsAnimationProcessorFactory(cityId),
                _cityUnlockAnimationProcessor()
            };
        }
    }
}
