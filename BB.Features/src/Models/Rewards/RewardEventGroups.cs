/*
 * Shared reward-event sets for group membership checks; the fields are readonly, but the arrays
 * stay writable.
 */
namespace BB.Features.Models.Rewards
{
    public class RewardEventGroups
    {
        public static readonly RewardEvent[] GiftEvents = {RewardEvent.Gift, RewardEvent.GiftFromFriend};

        public static readonly RewardEvent[] ScratchCardsEvents =
        {
            RewardEvent.ScratchCards, RewardEvent.ScratchCardsRevealOutcome, RewardEvent.ScratchCardsRevealProgressive
        };
    }
}
