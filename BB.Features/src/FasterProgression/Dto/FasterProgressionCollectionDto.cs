/*
 * Wire shape of one city's collection item id list.
 */
namespace BB.Features.FasterProgression.Dto
{
    public class FasterProgressionCollectionDto
    {
        public int cityId;
        public int[] collectionItems;
    }
}
