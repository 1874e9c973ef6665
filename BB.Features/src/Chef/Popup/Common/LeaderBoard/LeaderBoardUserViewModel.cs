/*
 * View model for one leaderboard row, holding the user and avatar models plus display flags.
 * Setting IsHidden stores the value and raises VisibilityChanged. Blink lets a view await a blink
 * that TriggerBlinkAsync starts.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Features.User.Avatar.Views;
using BB.Utils;

namespace BB.Features.Chef.Popup.Common.LeaderBoard
{
    internal class LeaderBoardUserViewModel
    {
        private const int BadgedRankThreshold = 3;
        
        private bool _isHidden;
       
        public readonly bool IsCurrentUser;
        public AsyncEventSource Blink = new AsyncEventSource();

        public LeaderBoardUserViewModel(ChefLeaderBoardUserModel userModel, UserAvatarViewModel avatarModel, bool isFloating = false, bool isHidden = false)
        {
            UserModel = userModel;
            AvatarModel = avatarModel;
            IsFloating = isFloating;
            // Assigning through the property raises VisibilityChanged during construction. The
            // event's no-op default, set before the constructor body runs, keeps this from
            // throwing.
            IsHidden = isHidden;
            IsCurrentUser = UserModel is CurrentChefLeaderBoardUserModel;
        }

        public ChefLeaderBoardUserModel UserModel { get; }
        
        public UserAvatarViewModel AvatarModel { get; }

        public bool IsFloating { get; }

        public bool IsHidden
        {
            get => _isHidden;
            set
            {
                _isHidden = value;
                VisibilityChanged(_isHidden);
            }
        }

        /// <summary>
        /// Ranks below 100000 are shown; a rank of 100000 or more is not.
        /// </summary>
        public bool ShouldShowRank => 100000 > UserModel.Rank;

        /// <summary>
        /// Ranks up to 3 show as a badge, for example rank 3 but not rank 4. The check has no lower
        /// bound.
        /// </summary>
        public bool ShouldShowRankAsBadge => UserModel.Rank <= BadgedRankThreshold;

        public event Action<bool> VisibilityChanged = a => { };

        public Task TriggerBlinkAsync()
        {
            return Blink.RaiseAsync();
        }
    }
}
