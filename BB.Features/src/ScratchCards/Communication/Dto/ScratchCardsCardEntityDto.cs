/*
 * Data transfer shape for one scratch card entity: an id, a source code and a reward.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.ScratchCards.Communication.Dto
{
    internal class ScratchCardsCardEntityDto
    {
        public int            id;
        public int            source;
        public RewardDto   reward;
    }
}
