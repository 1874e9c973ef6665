/*
 * Result of a cell pick: updated game info, outcome type, the reward shown in the cell and in
 * popups, the granted rewards, level completion, a tutorial-finish popup flag and brag info.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Blast.Common.Models;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Feed.Dto;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.Blast.Common.Communication.Dto
{
    internal class BlastPickCellResponseDto : SaveUpResponseDto, IDataEnumerator<RewardDto>
    {
        public BlastInfoDto game_data;
        public BlastPickOutcomeType outcome_type;
        public RewardDto cell_reward_view;
        public RewardDto[] popup_rewards_view;
        public RewardDto[] rewards;
        public bool is_level_completed;
        public bool tutorial_finish_popup;
        public BragInfoDto brag_info;

        /// <summary>
        /// Enumerates only the granted rewards, not the cell or popup views. A null array yields an
        /// empty sequence, so callers need no null check.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards ?? Enumerable.Empty<RewardDto>();
        }
    }
}
