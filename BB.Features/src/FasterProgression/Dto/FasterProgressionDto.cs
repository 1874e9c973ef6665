/*
 * Top-level wire payload joining collections data and stars data.
 */
namespace BB.Features.FasterProgression.Dto
{
    public class FasterProgressionDto
    {
        public FasterProgressionCollectionsDataDto collectionsData;
        public FasterProgressionStarsDataDto starsData;
    }
}
