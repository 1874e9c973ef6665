/*
 * Read-only scratch-card details carried by a reward through RewardOptionsModel.ScratchCards: item
 * id, theme id, item type and points.
 */
using BB.Features.ScratchCards.Models;

namespace BB.Features.Models.Rewards
{
    public class ScratchCardsOptionsModel
    {
        public readonly int Id;
        public readonly int ThemeId;
        public readonly ScratchCardsItemType ItemType;
        public readonly int Points;

        public ScratchCardsOptionsModel(int id, int themeId, ScratchCardsItemType itemType, int points)
        {
            Id = id;
            ThemeId = themeId;
            ItemType = itemType;
            Points = points;
        }
    }
}
