/*
 * Contract for a second-chance badge: show a collection item by its id, and set the cards or
 * puzzle wording for a count.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.SecondChance.PreRoundBadge.View
{
    internal interface ISecondChanceBadgeView : IContentView
    {
        void SetCollectionItem(int itemId);
        void SetCollectionCardsText(int count);
        void SetCollectionPuzzleText(int count);
    }
}
