/*
 * Holds the server's reply to a pack purchase and flattens the rewards it carries into one list
 * through Enumerate. Rewards are gathered in a fixed order: album rewards first, then each stage's
 * rewards, then each card's rewards. A fresh list is built on every call, so callers can keep or
 * change it without touching the response.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.PickPack.Communication.Dtos.GetData;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;
using BB.Features.SaveUpGame.Common.Dto;
using BB.Utils;
using Newtonsoft.Json;

namespace BB.Features.PickPack.Communication.Dtos.BuyPack
{
	internal class BuyPackResponse : SaveUpResponseDto, IDataEnumerator<RewardDto>
    {
        public int maxAvailablePackId;
        public bool isAlbumCompleted;
        public CardDto[] cards;
        public ProcessedRewardsDto albumRewards;
        public InventoryDto inventory;
        public PackProgressDto[] packsProgress;
        public PackProgressDto[] initialPacksProgress;
        public ConfigurationDto configuration;
        public RecompletionDto recompletionData;
        public StageRewardsDto[] stagesRewards;
        public int missingPoints;

        public IEnumerable<RewardDto> Enumerate()
        {
            List<RewardDto> result = new List<RewardDto>();
            result.AddRangeSafe(albumRewards?.processedRewards);
            // A stage whose processedRewards is null adds nothing instead of stopping the other
            // stages.
            result.AddRangeSafe(stagesRewards?.SelectMany(r => r.processedRewards ?? Enumerable.Empty<RewardDto>()));

            // When cards is null, no card rewards are added and the album and stage rewards are
            // still returned.
            if (cards != null)
            {
                foreach (CardDto card in cards)
                {
                    result.AddRangeSafe(card.data.processedRewards);
                }
            }
            return result;
        }
    }
}
