using System.Linq;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Blast.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Blast.Common
{
    /// <summary>
    /// Maps the room's blast DTO into the info and round models.
    /// </summary>
    internal class BlastDataConverter : IBlastDataConverter
    {
        /// <summary>
        /// The theme id names the skin, so it picks the bundle paths of BlastPathResolver.
        /// </summary>
        public BlastInfoModel ToInfoModel(BlastDto dto)
        {
            return new BlastInfoModel(dto.game_data.game_id, dto.game_data.theme_id.ToString(), dto.game_data.expiration_time.ToDateTime());
        }

        /// <summary>
        /// Without a round result the bar counters are zero and the balance before the round is
        /// the current one, so nothing shows as changed.
        /// </summary>
        public BlastRoundModel ToRoundModel(BlastDto dto)
        {
            return new BlastRoundModel(
                dto.items_on_cards.ToRoundItemsModels().ToArray(),
                dto.round_result?.previous_bar_progress ?? 0,
                dto.round_result?.current_bar_progress ?? 0,
                dto.round_result?.bar_complete_count ?? 0,
                dto.game_data.extra_pick_balance,
                dto.round_result?.extra_pick_balance_before_round ?? dto.game_data.extra_pick_balance);
        }
    }
}
