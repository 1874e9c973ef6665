/*
 * Carries a player tournament reward as received and turns it into a RewardModel by copying its
 * fields into a RewardDto and passing that to RewardDataConverter.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;

namespace BB.Features.PlayerTournament.Communication.Dto
{
    public class PlayerTournamentRewardDto
    {
        public int skuId;
        public int amount;
        public int eventId;
        public RewardOptionsDto options;
    }

    public static class PlayerTournamentRewardDtoExtensions
    {
        private const int BingoSkuIdOffset = 1_400_000;

        public static RewardModel ToModel(this PlayerTournamentRewardDto dto)
        {
            // The sku id is shifted down by BingoSkuIdOffset before the cast, so skuId 1_400_005
            // becomes RewardType value 5.
            return RewardDataConverter.ToModel(new RewardDto
            {
                type_id = (RewardType)(dto.skuId - BingoSkuIdOffset),
                amount = dto.amount,
                event_id = (RewardEvent)dto.eventId,
                options = dto.options
            });
        }
    }
}
