/*
 * Extends the tournament player record with two reward arrays for the current player, and provides
 * a shared placeholder instance.
 */
using System;
using BB.Features.Models.Rewards;
using BB.Features.User.Avatar.Models;

namespace BB.Features.PlayerTournament.Models
{
    public class CurrentPlayerModel : PlayerModel
    {
        /// <summary>
        /// The placeholder has zero ids, points, rank, segment and group, and null names. Its
        /// reward arrays are empty rather than null, so iterating them yields nothing instead of
        /// throwing.
        /// </summary>
        public static readonly CurrentPlayerModel Stub = new CurrentPlayerModel(UserAvatarModel.Stub, 0, 0, 0, null, null, 0, 0, Array.Empty<RewardModel>(), Array.Empty<RewardModel>());
        
        public readonly RewardModel[] TopRewards;
        public readonly RewardModel[] WinRewards;

        public CurrentPlayerModel(UserAvatarModel avatar, 
            int userId, 
            int points, 
            int rank, 
            string userFirstName, 
            string userLastName, 
            int segmentId,
            int groupId,
            RewardModel[] topRewards,
            RewardModel[] winRewards) : base(avatar, userId, points, rank, userFirstName, userLastName, segmentId, groupId)
        {
            TopRewards = topRewards;
            WinRewards = winRewards;
        }
    }
}
