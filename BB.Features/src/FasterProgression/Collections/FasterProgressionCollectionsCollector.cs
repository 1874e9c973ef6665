/*
 * Loads collection entries from a request into the shared collections repository. Each DTO is
 * converted to a model and stored under its city id, so the facade's availability checks can see
 * it. With the dictionary-backed repository, each city id may appear only once per repository.
 */
using BB.Features.Communication;
using BB.Features.FasterProgression.Dto;
using BB.Features.FasterProgression.Infrastructure;
using BB.Features.FasterProgression.Collections.Model;

namespace BB.Features.FasterProgression.Collections
{
    internal class FasterProgressionCollectionsCollector : IRequestCollector<FasterProgressionCollectionDto>
    {
        private readonly IFasterProgressionDataConverter _converter;
        private readonly IFasterProgressionRepository<FasterProgressionCollection> _repository;

        public FasterProgressionCollectionsCollector(IFasterProgressionDataConverter converter, 
                                                     IFasterProgressionRepository<FasterProgressionCollection> repository)
        {
            _converter = converter;
            _repository = repository;
        }

        public void Collect(IDataEnumerator<FasterProgressionCollectionDto> enumerator)
        {
            foreach (var dto in enumerator.Enumerate())
            {
                // With the dictionary-backed repository, a second DTO for a city already stored
                // throws, and the loop stops there.
                _repository.Add(dto.cityId, _converter.ToCollection(dto));
            }
        }
    }
}
