/*
 * Splits one ScratchCardsDto into three models: general info (template, save-up id, theme,
 * balance, highest available card, timer end, widget type), the round's card items with current
 * and final rewards, and round progress. Each method reads only its own slice of the DTO, so the
 * info provider calls all three on the same DTO.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.ScratchCards.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Rewards.Converters;
using BB.Features.ScratchCards.Models;
using BB.Utils;
using System.Linq;

namespace BB.Bingo.RoomModules.ScratchCards.Common
{
    internal class ScratchCardsDataConverter : IScratchCardsDataConverter
    {
        public ScratchCardsInfoModel ToInfoModel(ScratchCardsDto dto)
        {
            return new ScratchCardsInfoModel(
                dto.game_template_id,
                dto.save_up_id,
                dto.game_data.theme_id,
                dto.game_data.balance,
                dto.game_data.max_available_card_order,
                dto.timer.date_end,
                dto.widgetType);
        }

        /// <summary>
        /// Current and final reward lists go through the same RewardDataConverter mapping, each
        /// into its own array.
        /// </summary>
        public ScratchCardsRoundModel ToRoundModel(ScratchCardsDto dto)
        {
            return new ScratchCardsRoundModel(
                dto.items_on_cards.ToRoundItemsModels().ToArray(),
                dto.bcs_widget_rewards.current_rewards.SelectArray(r => RewardDataConverter.ToModel(r)),
                dto.bcs_widget_rewards.final_rewards.SelectArray(r => RewardDataConverter.ToModel(r)));
        }

        /// <summary>
        /// The third value is the number of milestones rather than a field of the round, e.g. a
        /// progression with five milestones yields 5.
        /// </summary>
        public ScratchCardsProgressModel ToProgressModel(ScratchCardsDto dto)
        {
            return new ScratchCardsProgressModel(
                dto.game_data.progression.round.progress,
                dto.game_data.progression.round.number,
                dto.game_data.progression.milestones.Length);
        }
    }
}
