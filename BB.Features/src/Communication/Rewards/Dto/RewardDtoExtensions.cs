/*
 * Predicates that sort rewards by event or type.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Rewards.Dto
{
    public static class RewardDtoExtensions
    {
        /// <summary>
        /// Returns true for every event except Refund, LevelUp and Turnin. For example, an event_id
        /// of Refund gives false.
        /// </summary>
        public static bool IsDisplayedInLastRoundResultsPopup(this RewardDto r) => 
            r.event_id != RewardEvent.Refund && 
            r.event_id != RewardEvent.LevelUp &&
            r.event_id != RewardEvent.Turnin;

        public static bool IsHandledOnMapReward(this RewardDto r)
        {
            return (r.type_id == RewardType.RoomTicket || 
                    r.type_id == RewardType.Stars ||
                    r.type_id == RewardType.StarsProgress);
        }
    }
}
