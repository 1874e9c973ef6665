/*
 * Reply to accepting a trade offer, holding the offered rewards and the processed ones. As an
 * IDataEnumerator it yields processedRewards and never options.
 */
using System.Collections.Generic;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefAcceptTradeOfferResponseDto : ChefStatusResponseDtoBase, IDataEnumerator<RewardDto>
    {
        public RewardDto[] options;
        public RewardDto[] processedRewards;

        public IEnumerable<RewardDto> Enumerate()
        {
            return processedRewards;
        }
    }
}
