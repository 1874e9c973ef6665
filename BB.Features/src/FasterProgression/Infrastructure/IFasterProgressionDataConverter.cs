/*
 * Declares internal conversions from two DTO types to their models: collection DTOs to
 * FasterProgressionCollection, and stars progress DTOs to FasterProgressionStarsProgress.
 */
using BB.Features.FasterProgression.Collections.Model;
using BB.Features.FasterProgression.Dto;
using BB.Features.FasterProgression.Stars.Model;

namespace BB.Features.FasterProgression.Infrastructure
{
    internal interface IFasterProgressionDataConverter
    {
        FasterProgressionCollection ToCollection(FasterProgressionCollectionDto dto);

        FasterProgressionStarsProgress ToStarsProgress(FasterProgressionStarsProgressDto dto);
    }
}
