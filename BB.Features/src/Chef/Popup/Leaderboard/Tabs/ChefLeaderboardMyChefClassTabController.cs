/*
 * Runs the chef class tab of the chef leaderboard on the shared tab controller base. While
 * creating the class tab view, it fills the header from the chef session: either the points to the
 * next class or the top-class message. It also turns off the base's change-of-place animation
 * whenever the session's leaderboard config asks for the level-up animation.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Features.User.Avatar;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Domain.Sessions;
using BB.Assets;
using BB.MonosyneExt;
using BB.Controllers;
using BB.Features.ResourceConfig;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal class ChefLeaderboardMyChefClassTabController : ChefLeaderboardTabControllerBase<ClassChefLeaderBoardModel>
    {
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly ChefEventAggregator _chefEventAggregator;
        private IChefClassLeaderBoardTabView _tabView;

        public ChefLeaderboardMyChefClassTabController(
            ClassChefLeaderBoardModel model,
            System.Func<Monosyne.Scene.V3.ContainerNode, IChefLeaderBoardTableComponent> tableComponentFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            ChefSession chefSession,
            IChefResourcesPathResolver pathResolver,
            IUiFactory uiFactory,
            IOverlayFactory overlayFactory,
            IChefLeaderBoardsService chefLeaderBoardsService,
            IResourceConfigLoader configLoader,
            ChefEventAggregator chefEventAggregator)
            : base(
                model,
                chefSession,
                tableComponentFactory,
                avatarViewModelFactory,
                overlayFactory,
                chefLeaderBoardsService,
                pathResolver,
                configLoader,
                chefEventAggregator)
        {
            _chefSession = chefSession;
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
            _chefEventAggregator = chefEventAggregator;
        }

        /// <summary>
        /// Both conditions must hold. If the model asks for the animation but
        /// ShouldShowLevelUpAnimation is true, the result is false, and the base centers the table
        /// and blinks instead.
        /// </summary>
        protected override bool ShouldPlayChangePlaceAnimation =>
            base.ShouldPlayChangePlaceAnimation && !_chefSession.LeaderBoardConfig.ShouldShowLevelUpAnimation;

        protected override IContentView CreateView()
        {
            _tabView = _uiFactory.Create<IChefClassLeaderBoardTabView>(
                _pathResolver.GetLeaderBoardTabViewPath(_chefSession.Id, ChefLeaderBoardTabType.ChefClass));

            // The header is filled once, while the view is built, so it shows the session values
            // at creation and is not refreshed on later starts.
            UpdateHeader();

            return _tabView;
        }

        /// <summary>
        /// Only forwards to the base, which returns a completed task, so the first start does not
        /// wait before animating.
        /// </summary>
        protected override async Task WaitForPageAnimationFinishedAsync()
        {
            await base.WaitForPageAnimationFinishedAsync();
        }

        private void UpdateHeader()
        {
            if (_chefSession.LeaderBoardConfig.HasUserReachedLastChefClass)
                _tabView.ShowLastClassReachedMessage(_chefSession.UserTier.Id);
            else
                _tabView.ShowNextClassMessage(_chefSession.LeaderBoardConfig.NextClassPoints, _chefSession.UserTier.Id);
        }
    }
}
