/*
 * Collection item used on a card, adding a placeholder name to the inherited id and state.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueRoundCollectionItem : FtueCollectionItem
    {
        public readonly string PlaceholderName;

        public FtueRoundCollectionItem(int itemId, string placeholderName) : base(itemId)
        {
            PlaceholderName = placeholderName;
        }
    }
}
