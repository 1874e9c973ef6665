/*
 * Fills a leaderboard rank row with its user's avatar and country flag, and builds avatar views
 * for a given user or a stub model. FillRankItemViewDependenciesAsync starts the flag creation and
 * builds the avatar through GetUserAvatarView before awaiting the flag. It then attaches both to
 * the row, unless the token was cancelled in the meantime, in which case it disposes them instead.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using Core;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal class RankItemDependenciesProvider : IRankItemDependenciesProvider
    {
        private readonly IFlagViewFactory _flagViewFactory;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;

        public RankItemDependenciesProvider(IFlagViewFactory flagViewFactory, IUserAvatarViewModelFactory userAvatarViewModelFactory, IUserAvatarViewFactory userAvatarViewFactory)
        {
            _flagViewFactory = flagViewFactory;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            _userAvatarViewFactory = userAvatarViewFactory;
        }

        public async Task FillRankItemViewDependenciesAsync(IRankItemView view, RankUser rankUser,
            CancellationToken token = default)
        {
            // Checked before any view is created, so a call that is already cancelled allocates
            // nothing.
            if (token.IsCancellationRequested) return;
            
            var flagViewOperation = AsyncOps.TryOnBackgroundThread(() => _flagViewFactory.Create(rankUser.Flag), token);
            var userAvatar = GetUserAvatarView(rankUser, view.FrameSize);
            
            var flagView = await flagViewOperation;
            
            // After cancellation the row must not receive the views, so both are disposed here:
            // the avatar always, the flag only under the same IsCompleted condition that would
            // otherwise have set it.
            if (token.IsCancellationRequested)
            {
                if (flagView.IsCompleted) flagView.Result.Dispose();
                userAvatar.Dispose();
                return;
            }
            
            view.SetAvatarView(userAvatar);

            // The avatar is always set, but the flag only when the operation reports IsCompleted,
            // so a row can end up without a flag.
            if (flagView.IsCompleted)
            {
                view.SetFlag(flagView.Result);
            }
        }

        public IUserAvatarView CreateDefaultUserAvatarView(Size size)
        {
            var avatarView = _userAvatarViewFactory.Create(size);
            avatarView.ViewModel = _userAvatarViewModelFactory.Create(UserAvatarModel.Stub);
            return avatarView;
        }

        public IUserAvatarView GetUserAvatarView(RankUser user, Size size)
        {
            var avatarView = _userAvatarViewFactory.Create(size);

            if (user.IsCurrentUser)
            {
                // The current user's view model is created without arguments rather than from the
                // row's Avatar and FrameId.
                avatarView.ViewModel = _userAvatarViewModelFactory.Create();
            }
            else
            {
                var frameIndex = 0;
                // A FrameId that does not parse leaves frameIndex at 0, since TryParse writes 0 on
                // failure: "7" gives 7, while null or "abc" gives 0.
                int.TryParse(user.FrameId, out frameIndex); 
                avatarView.ViewModel = _userAvatarViewModelFactory.Create(user.Avatar, frameIndex);
            }

            return avatarView;
        }
    }
}
