/*
 * Runs the friends tab of the chef leaderboard on the shared tab controller base and adds an
 * invite button. The base builds the table from the view returned by CreateView and handles
 * placement, animation and swipes. This class creates the friends layout and keeps it so it can
 * wire the invite event in OnStart and unwire it in OnStop. On a click it logs analytics and opens
 * the friends panel in a child view context.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.User.Avatar;
using BB.Features.InviteFriends;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.FeaturedSystem.Triggering;
using BB.Assets;
using Monosyne.Input;
using BB.Controllers;
using BB.Features.ResourceConfig;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal class ChefLeaderboardFriendsTabController : ChefLeaderboardTabControllerBase<FriendsChefLeaderBoardModel>
    {
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefSession _chefSession;
        private readonly IOpenFriendsPanelCommand _openFriendsPanelCommand;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// Set by CreateView and kept as the typed view, so OnStart and OnStop can reach
        /// InviteButtonClicked.
        /// </summary>
        private IChefLeaderBoardFriendsTabView _tabView;

        public ChefLeaderboardFriendsTabController(
            FriendsChefLeaderBoardModel model,
            Func<Monosyne.Scene.V3.ContainerNode, IChefLeaderBoardTableComponent> componentFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            IChefResourcesPathResolver pathResolver,
            ChefSession chefSession,
            IOpenFriendsPanelCommand openFriendsPanelCommand,
            IChefAnalytics chefAnalytics,
            IUiFactory uiFactory,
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
            _chefSession = chefSession;
            _openFriendsPanelCommand = openFriendsPanelCommand;
            _chefAnalytics = chefAnalytics;
            _uiFactory = uiFactory;
        }

        protected override IContentView CreateView()
        {
            _tabView = _uiFactory.Create<IChefLeaderBoardFriendsTabView>(
                _pathResolver.GetLeaderBoardTabViewPath(_chefSession.Id, ChefLeaderBoardTabType.Friends));
            return _tabView;
        }

        protected override void OnStart()
        {
            // The base start runs first, so the view is added to the canvas before the invite
            // handler is attached. OnStop reverses the order and unwires before the base removes
            // the view.
            base.OnStart();
            _tabView.InviteButtonClicked += OnInviteButtonClicked;
        }

        protected override void OnStop()
        {
            _tabView.InviteButtonClicked -= OnInviteButtonClicked;
            base.OnStop();
        }

        private async void OnInviteButtonClicked()
        {
            // Analytics is sent before the panel opens, so a click is counted even if opening
            // fails or is cancelled.
            _chefAnalytics.SendLeaderBoardInviteFriendsButtonClicked(_chefSession.Id);
            // The child view context lives only as long as the awaited panel call and is disposed
            // after it returns or throws.
            using (var childContext = ViewContext.CreateChild())
            {
                await _openFriendsPanelCommand.OpenFriendsPanelAsync(
                    this,
                    PredefinedTriggeringParams.NoFriendsPermission,
                    InvitePopupTab.InviteFriendsTab,
                    "Chef leader board friends tab",
                    childContext);
            }
        }
    }
}
