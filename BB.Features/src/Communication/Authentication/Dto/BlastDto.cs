/*
 * Blast state: the round result, game data, items on cards and a timer. Game data tracks the extra
 * pick balance, theme, pick availability and expiration_time as a long. The round result pairs
 * previous and current bar progress with a completion count and the pick balance before the round.
 */
using System.Collections.Generic;
using BB.Features.Blast.Common.Communication.Dto;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class BlastDto
    {
        public BlastRoundDto round_result;
        public BlastGameDataDto game_data;
        /// <summary>
        /// Two int keys, outer then inner, select one ItemsOnCardsDto; either level can lack a
        /// given key.
        /// </summary>
        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> items_on_cards;
        public BlastTimerDto timer;
    }

    public class BlastGameDataDto
    {
        public int game_id;
        public int extra_pick_balance;
        public int theme_id;
        public bool is_pick_available;
        public long expiration_time;
    }

    public class BlastRoundDto
    {
        public int previous_bar_progress;
        public int current_bar_progress;
        public int bar_complete_count;
        public int extra_pick_balance_before_round;
    }
}
