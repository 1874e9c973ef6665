/*
 * Answers validation questions using the collections and stars repositories that the collectors
 * fill. Both checks are permissive when a city has no stored entry, so they only restrict cities
 * that came in the loaded data.
 */
using System.Linq;
using BB.Features.FasterProgression.Collections.Model;
using BB.Features.FasterProgression.Stars.Model;

namespace BB.Features.FasterProgression.Infrastructure
{
    internal class FasterProgressionFacade : IFasterProgressionFacade
    {
        private readonly IFasterProgressionRepository<FasterProgressionCollection> _collectionsRepository;
        private readonly IFasterProgressionRepository<FasterProgressionStarsProgress> _starsProgressesRepository;

        public FasterProgressionFacade(IFasterProgressionRepository<FasterProgressionCollection> collectionsRepository,
                                       IFasterProgressionRepository<FasterProgressionStarsProgress> starsProgressesRepository)
        {
            _collectionsRepository = collectionsRepository;
            _starsProgressesRepository = starsProgressesRepository;
        }

        /// <summary>
        /// Example: if city 5 stores items [10, 11], then item 10 gives false and item 12 gives
        /// true; city 6, which has no entry, gives true for any item.
        /// </summary>
        public bool IsCollectionItemAvailable(int cityId, int itemId)
        {
            return !_collectionsRepository.TryGet(cityId, out var collection) ||
                   !collection.CollectionItems.Any(i => i == itemId);
        }

        /// <summary>
        /// Example: if the stored complete value is 40, then progress 40 is valid and 41 is not; a
        /// city with no entry accepts any progress.
        /// </summary>
        public bool IsStarsProgressValid(int cityId, int progress)
        {
            return !_starsProgressesRepository.TryGet(cityId, out var starsProgress) ||
                   progress <= starsProgress.CompleteProgress;
        }
    }
}
