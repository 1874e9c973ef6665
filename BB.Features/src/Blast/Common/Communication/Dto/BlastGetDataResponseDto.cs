/*
 * Game state returned by the get-data call: game info, cells, boards, board and event rewards, and
 * feature lists for opening, buying extra picks and rules info. Timestamp is a property that
 * satisfies INeedTimestamp, unlike the public fields around it.
 */
using System;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.Blast.Common.Communication.Dto
{
    internal class BlastGetDataResponseDto : SaveUpResponseDto, INeedTimestamp
    {
        public int blast_id;
        public BlastInfoDto game_data;
        public BlastCellDataDto[] cells;
        public BlastBoardDto[] boards;
        public RewardDto[] board_rewards;
        public RewardDto[] event_rewards;
        public FeatureDto[] featuresOpen;
        public FeatureDto[] featuresBuyExtraPick;
        public FeatureDto[] featuresRulesInfo;
        public DateTime Timestamp { get; set; }
    }
}
