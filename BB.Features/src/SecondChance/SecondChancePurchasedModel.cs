/*
 * Payload for a purchased second-chance shadow card.
 */
namespace BB.Features.SecondChance
{
    public class SecondChancePurchasedModel
    {
        public int CollectionId;
    }
}
