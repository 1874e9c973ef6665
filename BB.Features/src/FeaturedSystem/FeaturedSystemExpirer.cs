/*
 * Gathers feature DTOs to be dropped and removes them from the repository once Expire is called.
 * Registered sequences are chained lazily with Concat, so an enumerator's items are read only when
 * expiry runs. After the first Expire, every later Register expires its features at once.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;

namespace BB.Features.FeaturedSystem
{
    public class FeaturedSystemExpirer :
        IFeaturedSystemExpirer
    {
        private readonly IFeaturedSystemRepository _featuredSystemRepository;
        private IEnumerable<FeatureDto> _features;
        private bool _expired;

        public FeaturedSystemExpirer(IFeaturedSystemRepository featuredSystemRepository)
        {
            _featuredSystemRepository = featuredSystemRepository;
            _features = Enumerable.Empty<FeatureDto>();
        }

        public void Register(IDataEnumerator<FeatureDto> features)
        {
            Register(features.Enumerate());
        }

        public void Register(IEnumerable<FeatureDto> features)
        {
            _features = _features.Concat(features);

            if (_expired)
            {
                Expire();
            }
        }

        public void Expire()
        {
            _expired = true;

            if (_features?.IsNullOrEmpty() == false)
            {
                foreach (var feature in _features)
                {
                    _featuredSystemRepository.Expire(feature.feature_id, feature.feature_uid);
                }

                // Clearing the chain stops a later Expire from expiring the same features again.
                _features = Enumerable.Empty<FeatureDto>();
            }
        }
    }
}
