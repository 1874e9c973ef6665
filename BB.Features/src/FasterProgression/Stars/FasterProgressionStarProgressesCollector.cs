/*
 * Loads star progress entries from a request into the shared stars repository and then pushes them
 * onto the city models. The order matters: every DTO is stored first, and only then is the
 * modifier run once, so it sees the whole batch.
 */
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.FasterProgression.Dto;
using BB.Features.FasterProgression.Infrastructure;
using BB.Features.FasterProgression.Stars.Model;

namespace BB.Features.FasterProgression.Stars
{
    internal class FasterProgressionStarProgressesCollector : IRequestCollector<FasterProgressionStarsProgressDto>
    {
        private readonly IFasterProgressionDataConverter _converter;
        private readonly IFasterProgressionRepository<FasterProgressionStarsProgress> _repository;
        private readonly IFasterProgressionStarsProgressModifier _modifier;

        public FasterProgressionStarProgressesCollector(IFasterProgressionDataConverter converter, 
                                                        IFasterProgressionRepository<FasterProgressionStarsProgress> repository,
                                                        IFasterProgressionStarsProgressModifier modifier)
        {
            _converter = converter;
            _repository = repository;
            _modifier = modifier;
        }

        public void Collect(IDataEnumerator<FasterProgressionStarsProgressDto> enumerator)
        {
            foreach (var dto in enumerator.Enumerate())
            {
                // A duplicate city id throws here, before the modifier runs, so no city model is
                // updated for that batch.
                _repository.Add(dto.cityId, _converter.ToStarsProgress(dto));
            }

            // The result, which says whether any city was updated, is ignored here.
            _modifier.TryModify();
        }
    }
}
