/*
 * Purchase response carrying the updated market plus reward views and granted rewards. Only
 * rewards are enumerated, and a null rewards array yields an empty sequence, so callers of
 * Enumerate never get null.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.SaveUpGame.Market.Communication.Dto
{
    class SaveUpMarketPurchaseResponseDto : SaveUpResponseDto, IDataEnumerator<RewardDto>
    {
        public SaveUpMarketDto market;
        public RewardDto[] rewardViews;
        public RewardDto[] rewards;

        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards ?? Core.Utils.Array<RewardDto>.Empty;
        }
    }
}
