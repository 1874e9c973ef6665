/*
 * Bundles the per-card round items, the progress snapshot and the collected item counts into one
 * read-only round model. The constructor argument bundlesInfosModels is stored as ItemsOnCards.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.DiceMeta.Common.Models
{
    public class DiceMetaRoundModel
    {
        public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;
        public readonly DiceMetaItemsProgressModel ItemsProgressModel;
        public readonly DiceMetaItemsCountModel CollectedItemsModel;

        public DiceMetaRoundModel(IReadOnlyCollection<RoundItemsModel> bundlesInfosModels,
            DiceMetaItemsProgressModel itemsProgressModel, DiceMetaItemsCountModel collectedItemsModel)
        {
            ItemsOnCards = bundlesInfosModels;
            ItemsProgressModel = itemsProgressModel;
            CollectedItemsModel = collectedItemsModel;
        }
    }
}
