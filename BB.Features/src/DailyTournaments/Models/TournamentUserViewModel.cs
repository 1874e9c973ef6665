/*
 * Pairs a read-only reference to a user model with mutable fields that callers fill in: the avatar
 * view model, Index, the IsMe flag and the score type.
 */
using System;
using BB.Features.Models.Rewards;
using BB.Features.User.Avatar.Views;

namespace BB.Features.DailyTournaments.Models
{
    public class TournamentUserViewModel
    {
        public readonly TournamentUserModel Model;

        public UserAvatarViewModel UserAvatar;
        public int Index;
        public bool IsMe;
        public RewardType ScoreType;

        public TournamentUserViewModel(TournamentUserModel model)
        {
            Model = model;
        }
    }
}
