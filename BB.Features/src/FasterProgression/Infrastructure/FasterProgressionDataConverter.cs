/*
 * Maps wire DTOs to the immutable models field by field, with no checks. The DTO arrays go in as
 * IReadOnlyCollection references, so each model keeps the same array object, and a null array
 * stays null.
 */
using BB.Features.FasterProgression.Collections.Model;
using BB.Features.FasterProgression.Dto;
using BB.Features.FasterProgression.Stars.Model;

namespace BB.Features.FasterProgression.Infrastructure
{
    internal class FasterProgressionDataConverter : IFasterProgressionDataConverter
    {
        public FasterProgressionCollection ToCollection(FasterProgressionCollectionDto dto)
        {
            return new FasterProgressionCollection(dto.cityId, dto.collectionItems);
        }

        public FasterProgressionStarsProgress ToStarsProgress(FasterProgressionStarsProgressDto dto)
        {
            return new FasterProgressionStarsProgress(dto.cityId, dto.complete, dto.milestones);
        }
    }
}
