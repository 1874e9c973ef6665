/*
 * Wire wrapper holding the array of per-city collections.
 */
namespace BB.Features.FasterProgression.Dto
{
    public class FasterProgressionCollectionsDataDto
    {
        public FasterProgressionCollectionDto[] collections;
    }
}
