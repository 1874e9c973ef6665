/*
 * Turns merge DTOs into the models used by the animator and the status panel. The info model keeps
 * only the skin name, and the panel config keeps its items and tooltip duration. Progress holds
 * the found items plus the merge steps, and every modifier value is translated through
 * BingoCardsConstants.BingoModifiersMap.
 */
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.Merge.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Merge.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal class MergeDataConverter : IMergeDataConverter
    {
        public MergeInfoModel ToInfoModel(MergeDto dto)
        {
            return new MergeInfoModel(dto.skinName);
        }

        public MergePanelConfigModel ToPanelConfigModel(MergePanelConfigDto dto)
        {
            return new MergePanelConfigModel(
                dto.statusPanelItems.SelectArray(ToPanelItemModel),
                dto.tooltipDurationMs);
        }

        public MergeProgressModel ToProgressModel(MergeProgressDto dto)
        {
            return new MergeProgressModel(
                dto.foundItems.SelectArray(ToItemModel),
                dto.steps.SelectArraySafe(ToActionItemModel));
        }

        private static MergePanelItemModel ToPanelItemModel(MergePanelItemDto dto)
        {
            return new MergePanelItemModel(BingoCardsConstants.BingoModifiersMap[dto.modifier], dto.size);
        }

        private static MergeItemModel ToItemModel(MergeItemDto dto)
        {
            return new MergeItemModel(BingoCardsConstants.BingoModifiersMap[dto.modifier], dto.cardId, dto.squareId, dto.tooltipEnabled);
        }

        private static MergeActionItemModel ToActionItemModel(MergeActionItemDto dto)
        {
            // A missing result item stays null, which MergeAnimator treats as the final merge that
            // sends every item to the final cell.
            return new MergeActionItemModel(dto.cardId, dto.items.SelectArray(ToItemModel), dto.resultItem != null ? ToItemModel(dto.resultItem) : null);
        }
    }
}
