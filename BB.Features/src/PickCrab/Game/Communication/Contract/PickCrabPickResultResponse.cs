/*
 * Server reply to a crab pick. It carries updated game, inventory, lobby and finish data, but only
 * the pick's rewards are exposed for enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.PickCrab.Common.Communication.Dto;
using BB.Features.SaveUpGame.Common.Dto;
using Core.Utils;

namespace BB.Features.PickCrab.Game.Communication.Contract
{
    internal class PickCrabPickResultResponse : SaveUpResponseDto, IDataEnumerator<RewardDto>
    {
        public PickCrabGameDataDto gameData;
        public PickCrabInventoryDto inventory;
        public PickCrabPickRewardsDto pickResult;
        public PickCrabGameDto pickGame;
        public PickCrabLobbyDto mainScreen;
        public PickCrabFinishGameResultDto finishGameResult;

        public IEnumerable<RewardDto> Enumerate()
        {
            // Pick rewards come first, then round rewards. A missing array counts as empty, so one
            // array can be null without dropping the other.
            if (pickResult != null) {
                return (pickResult.pickRewards ?? Array<RewardDto>.Empty)
                    .Concat(pickResult.roundRewards ?? Array<RewardDto>.Empty);
            }

            return Enumerable.Empty<RewardDto>();
        }
    }
}
