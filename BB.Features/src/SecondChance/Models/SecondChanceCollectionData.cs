/*
 * Deserialization target for a second-chance component's JSON config.
 */
namespace BB.Features.SecondChance.Models
{
    public class SecondChanceCollectionData
    {
        public int collectionId;
    }
}
