/*
 * Event that carries the RewardType of a sent gift, fixed at construction.
 */
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter.Events
{
    public class GiftSendedEvent : IEvent
    {
        public readonly RewardType Reward;

        public GiftSendedEvent(RewardType reward)
        {
            Reward = reward;
        }
    }
}
