/*
 * Runs the global tab of the chef leaderboard. All table, placement, animation and swipe handling
 * comes from the shared tab controller base. This class only supplies the view, created from the
 * global tab path for the current chef session, with no extra events or header.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.User.Avatar;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Domain.Sessions;
using BB.Assets;
using BB.Controllers;
using BB.Features.ResourceConfig;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal class ChefLeaderboardGlobalTabController : ChefLeaderboardTabControllerBase<GlobalChefLeaderBoardModel>
    {
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly ChefSession _chefSession;

        public ChefLeaderboardGlobalTabController(
            GlobalChefLeaderBoardModel model,
            System.Func<Monosyne.Scene.V3.ContainerNode, IChefLeaderBoardTableComponent> componentFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            IChefResourcesPathResolver pathResolver,
            IUiFactory uiFactory,
            ChefSession chefSession,
            IOverlayFactory overlayFactory,
            IChefLeaderBoardsService chefLeaderBoardsService,
            IResourceConfigLoader configLoader,
            ChefEventAggregator chefEventAggregator)
            : base(
                model,
                chefSession,
                componentFactory,
                avatarViewModelFactory,
                overlayFactory,
                chefLeaderBoardsService,
                pathResolver,
                configLoader,
                chefEventAggregator)
        {
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
            _chefSession = chefSession;
        }

        /// <summary>
        /// Created as a plain UiControl, since nothing here calls tab-specific members. The base
        /// passes its Content to the table factory, adds it to and removes it from the canvas, and
        /// disposes it.
        /// </summary>
        protected override IContentView CreateView()
        {
            return _uiFactory.Create<BB.Assets.UiControl>(
                _pathResolver.GetLeaderBoardTabViewPath(_chefSession.Id, ChefLeaderBoardTabType.Global));
        }
    }
}
