/*
 * Carries the rewards to animate on the map after leaving a room.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using Core.Utils;

namespace BB.App.Map.Models
{
    public class RoomDisconnectedContext
    {
        public readonly IReadOnlyList<RewardModel> UnlockAnimationRewards;

        public RoomDisconnectedContext()
        {
            // Sets the list to Array<RewardModel>.Empty; the other constructor stores whatever
            // list it is given, including null.
            UnlockAnimationRewards = Array<RewardModel>.Empty;
        }
        
        public RoomDisconnectedContext(IReadOnlyList<RewardModel> unlockAnimationRewards)
        {
            UnlockAnimationRewards = unlockAnimationRewards;
        }
    }
}
