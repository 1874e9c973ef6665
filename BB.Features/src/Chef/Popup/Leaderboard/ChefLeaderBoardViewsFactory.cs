/*
 * Creates the leaderboard popup's views from resource paths that the path resolver derives from
 * the current chef session's id, so every view matches the active session. Table items, the page
 * and the background are built synchronously. Only the banner is loaded asynchronously and takes a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Leaderboard.Tabs;
using BB.Features.User.Avatar.Views;
using Core;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal class ChefLeaderBoardViewsFactory : IChefLeaderBoardViewsFactory
    {
        private readonly ChefSession _chefSession;
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;
        private readonly IAsyncUiFactory _asyncUiFactory;

        public ChefLeaderBoardViewsFactory(
            ChefSession chefSession,
            IUiFactory uiFactory,
            IChefResourcesPathResolver pathResolver,
            IUserAvatarViewFactory userAvatarViewFactory,
            IAsyncUiFactory asyncUiFactory)
        {
            _chefSession = chefSession;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _userAvatarViewFactory = userAvatarViewFactory;
            _asyncUiFactory = asyncUiFactory;
        }

        public ChefLeaderBoardUserItemView CreateTableItemView()
        {
            // The item view is created first because its AvatarSize decides how big the avatar
            // view is. The avatar is then attached through AddAvatarChildView, so each returned
            // item already contains its avatar.
            var viewPath = _pathResolver.GetLeaderBoardTableItemViewPath(_chefSession.Id);
            var itemView = _uiFactory.Create<ChefLeaderBoardUserItemView>(viewPath, true);
            var avatarView = _userAvatarViewFactory.Create(itemView.AvatarSize);
            itemView.AddAvatarChildView(avatarView);
            return itemView;
        }

        public IChefLeaderboardPage CreatePage()
        {
            var page = _uiFactory.Create<IChefLeaderboardPage>(
                _pathResolver.GetPageContentPath(_chefSession.Id, ChefPage.Leaderboard), true);
            return page;
        }

        public IContentView CreateBackground()
        {
            // The background reuses the chef splash screen resource.
            return _uiFactory.Create<UiControl>(
                _pathResolver.GetChefSplashScreenPath(_chefSession.Id), true);
        }

        public Task<OperationResult<UiControl>> CreateBannerAsync(CancellationToken token)
        {
            // Returns the async factory's OperationResult unchanged; the token is passed straight
            // through, so cancellation is handled by that factory.
            return _asyncUiFactory.CreateAsync<UiControl>(
                _pathResolver.GetLeaderBoardBannerViewPath(_chefSession.Id), true, token);
        }
    }
}
