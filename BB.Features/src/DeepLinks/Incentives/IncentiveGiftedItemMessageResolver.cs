/*
 * Builds the user-facing texts for gift incentives. For one failed incentive it resolves the
 * reward's display name and passes it with the recipient to the collection error table. For
 * delivered incentives it builds one notification line from a shared "You have sent {0}!" pattern.
 * Names come from the game session's collections for collection rewards, from the reward options
 * for stickers and ingredients, or from a fixed list for currency-like rewards.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Albums.Common;
using BB.Features.Communication;
using BB.Features.DeepLinks.Incentives.Models;
using BB.Features.GiftCenter.Utils;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.DeepLinks.Incentives
{
    public class IncentiveGiftedItemMessageResolver : IIncentiveGiftedItemMessageResolver
    {
        /// <summary>
        /// Static and shared by every resolver instance.
        /// </summary>
        private static readonly IncentiveCollectionErrorsWrapper IncentiveCollectionErrorsWrapper = new IncentiveCollectionErrorsWrapper();
        private readonly GameSession _gameSession;
        private readonly IAlbumFacade _albumFacade;

        public IncentiveGiftedItemMessageResolver(GameSession gameSession, IAlbumFacade albumFacade)
        {
            _gameSession = gameSession;
            _albumFacade = albumFacade;
        }

        /// <summary>
        /// The reward is dereferenced without a check, so it must be non-null; the error controller
        /// returns before calling this when it is null.
        /// </summary>
        public string GetGiftedItemErrorMessage(DeliveredIncentiveModel incentive)
        {
            RewardModel rewardModel = incentive.Reward;
            return IncentiveCollectionErrorsWrapper.GetIncentiveErrorInfo(incentive.NotDeliveredWithCode, incentive.DeliveredToUser, GetGiftedItemName(rewardModel));
        }

        /// <summary>
        /// An empty collection yields an empty string. Several incentives are summarised by count
        /// alone, e.g. 3 gives "You have sent 3 friend gifts!", with no per-reward lookup.
        /// </summary>
        public string GetDeliveredMessage(IReadOnlyCollection<DeliveredIncentiveModel> incentives)
        {
            if (!incentives.Any())
            {
                return string.Empty;
            }

            if (incentives.Count > 1)
            {
                return string.Format(IncentiveMessagePatterns.SendGiftMessagePattern, incentives.Count.ToString() + " friend gifts");
            }

            DeliveredIncentiveModel firstIncentive = incentives.First();
            // A single incentive without a reward yields no message.
            if (firstIncentive.Reward == null)
            {
                return string.Empty;
            }

            return CreateSingleRewardMessage(firstIncentive);
        }

        /// <summary>
        /// Only three types have a name here; other types get an empty name, leaving "1 " followed
        /// by nothing in the message.
        /// </summary>
        private static string GetRewardNameByType(RewardType rewardType)
        {
            switch (rewardType)
            {
                case RewardType.Credits:
                    return "Credits";
                case RewardType.Powerups:
                    return "Power-Up Packs";
                case RewardType.SlotSpins:
                    return "Slots Spin Packs";
                default:
                    return string.Empty;
            }
        }

        private string CreateSingleRewardMessage(DeliveredIncentiveModel incentive)
        {
            if (incentive.Reward == null)
            {
                return string.Empty;
            }

            RewardType rewardType = incentive.Reward.Type;
            // Gift-only items are named by their own title, e.g. "You have sent <user> Star
            // item!"; others are counted as one unit, e.g. "You have sent <user> 1 Credits!".
            if (rewardType.IsOnlyGiftItem())
            {
                return string.Format(IncentiveMessagePatterns.SendGiftMessagePattern, incentive.DeliveredToUser + " " + GetGiftedItemName(incentive.Reward) + " item");
            }

            return string.Format(IncentiveMessagePatterns.SendGiftMessagePattern, incentive.DeliveredToUser + " 1 " + GetRewardNameByType(rewardType));
        }

        /// <summary>
        /// May return null for collection rewards; concatenation and string.Format then treat the
        /// name as empty.
        /// </summary>
        private string GetGiftedItemName(RewardModel rewardModel)
        {
            int itemId = rewardModel.ItemId;
            switch (rewardModel.Type)
            {
                case RewardType.FreeCollection:
                case RewardType.Collection:
                    // Searches the items of every collection in the session for the first matching
                    // id, so duplicate ids resolve to whichever comes first.
                    return _gameSession.Collections.Values.SelectMany(x => x.Items).FirstOrDefault(x => x.Id == itemId)?.Name;
                case RewardType.AlbumSticker:
                case RewardType.ChefIngredient:
                    // Stickers and ingredients carry their display title in the reward options, so
                    // no session lookup is needed.
                    return rewardModel.Options.Title;
                default:
                    return string.Empty;
            }
        }
    }
}
