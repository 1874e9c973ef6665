/*
 * Controls the chef leaderboard page's three tabs: Global, Friends and ChefClass. OnInitialize
 * builds the tabs component on the canvas. OnStart then picks the first tab, updates the
 * chef-class tab, subscribes to clicks and swipes, and shows that tab. When the user's points have
 * reached the visibility threshold, a switch is handed to the base class's ActivateTabAsync, with
 * GetControllerBuilder supplying a builder per tab key. Below the threshold, only the tab
 * highlight changes, and a threshold view is loaded into the content placeholder instead. Clicks,
 * swipes and ChefSwipeEvent all go through _activeTab and _isTabSwitchingDisabled.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Bsn;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.Leaderboard.Tabs;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.User.Avatar;
using Core.Utils;
using Monosyne.Input;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal class ChefLeaderboardPageTabsController : MultiTabControllerWithResultBase<ChefLeaderBoardTabType>
    {
        /// <summary>
        /// OnSwiped moves by index through this array, so its order is the swipe order: Left steps
        /// forward, Right steps back, and both wrap around.
        /// </summary>
        private readonly ChefLeaderBoardTabType[] _tabTypes = {
            ChefLeaderBoardTabType.Global,
            ChefLeaderBoardTabType.Friends,
            ChefLeaderBoardTabType.ChefClass }; // Order is important! DO NOT REORDER!

        private readonly IControllerFactory _controllerFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly Func<ContainerNode, IChefLeaderBoardTabsComponent> _tabsComponentFactory;
        private readonly ChefSession _chefSession;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly ChefLeaderBoardsModel _leaderBoardsModel;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly AuthenticatedSession _authenticatedSession;

        private IChefLeaderBoardTabsComponent _tabsComponent;

        /// <summary>
        /// Tab most recently requested through ShowTabAsync, set before any switching happens;
        /// OnSwiped uses it as the starting point.
        /// </summary>
        private ChefLeaderBoardTabType _activeTab;
        /// <summary>
        /// True while SwitchTab is awaiting a switch; clicks and swipes that arrive meanwhile are
        /// dropped, not queued.
        /// </summary>
        private bool _isTabSwitchingDisabled;

        public ChefLeaderboardPageTabsController(
            ChefSession chefSession,
            IControllerFactory controllerFactory,
            ICreateResourceCommand createResourceCommand,
            IChefResourcesPathResolver pathResolver,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            Func<ContainerNode, IChefLeaderBoardTabsComponent> tabsComponentFactory,
            IChefAnalytics chefAnalytics,
            ChefEventAggregator chefEventAggregator,
            ChefLeaderBoardsModel leaderBoardsModel,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            AuthenticatedSession authenticatedSession) : base(new ChefLeaderboardTabConfigurationProvider())
        {
            _chefSession = chefSession;
            _controllerFactory = controllerFactory;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _avatarViewModelFactory = avatarViewModelFactory;
            _tabsComponentFactory = tabsComponentFactory;
            _chefAnalytics = chefAnalytics;
            _chefEventAggregator = chefEventAggregator;
            _leaderBoardsModel = leaderBoardsModel;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _authenticatedSession = authenticatedSession;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The component has to exist before OnStart subscribes to it and before any builder
            // asks for its TabContentPlaceholder.
            _tabsComponent = _tabsComponentFactory(Canvas);
        }

        protected override async void OnStart()
        {
            // A tab stored in the session wins; otherwise the tab follows the model's current
            // leaderboard type. The stored tab is then reset to Unknown so it only applies to this
            // one start.
            var initTab = _chefSession.CurrentLeaderBoardTab == ChefLeaderBoardTabType.Unknown
                ? ConvertToTabType(_leaderBoardsModel.CurrentLeaderBoardType)
                : _chefSession.CurrentLeaderBoardTab;
            _chefSession.CurrentLeaderBoardTab = ChefLeaderBoardTabType.Unknown;

            UpdateChefClassTabStatus();

            _tabsComponent.Swiped += OnSwiped;
            _tabsComponent.TabClicked += OnTabClicked;

            await ShowTabAsync(initTab);

            // Checked again after each await because the controller may have been stopped
            // meanwhile. The threshold view is only needed when points are below the threshold.
            if (IsControllerAlive && !_leaderBoardsModel.IsChefPointsThresholdReached)
            {
                await ShowThresholdViewAsync();
            }

            if (IsControllerAlive)
            {
                // Sent last, so listeners learn the tabs are ready only after the first tab and
                // any threshold view are in place.
                DispatchBubblingEvent(ChefLeaderBoardTabsReadyEvent.Default);
            }
        }

        protected override bool HandleEvent(IEvent @event)
        {
            // Swipes raised elsewhere as ChefSwipeEvent take the same path as swipes on the tab
            // strip and are reported as handled.
            if (@event is ChefSwipeEvent swipeEvent)
            {
                OnSwiped(swipeEvent.Direction);
                return true;
            }

            return base.HandleEvent(@event);
        }

        protected override void OnStop()
        {
            // Removes the handlers added in OnStart so a stopped controller no longer reacts to
            // the component.
            _tabsComponent.TabClicked -= OnTabClicked;
            _tabsComponent.Swiped -= OnSwiped;
        }

        protected override IControllerBuilder GetControllerBuilder(ChefLeaderBoardTabType tabKey, bool isInitial)
        {
            switch (tabKey)
            {
                case ChefLeaderBoardTabType.Global:
                    return _controllerFactory
                        .CreateEx<Tabs.ChefLeaderboardGlobalTabController, GlobalChefLeaderBoardModel>(_leaderBoardsModel.Global)
                        .WithContext(ViewContext)
                        .WithCanvas(_tabsComponent.TabContentPlaceholder);
                
                case ChefLeaderBoardTabType.Friends:
                    // With Facebook login supported but the relations feature inactive, the
                    // Friends tab shows a login controller instead of the friends table. In every
                    // other case it shows the friends leaderboard.
                    if (_authenticatedSession.SupportsLogin.WithFacebook() && !_bingoSocialNetworkSettings.IsRelationsFeatureActive)
                    {
                        return _controllerFactory
                            .CreateEx<Tabs.ChefLeaderBoardFriendsTabLoginController>()
                            .WithContext(ViewContext)
                            .WithCanvas(_tabsComponent.TabContentPlaceholder);
                    }
                    return _controllerFactory
                        .CreateEx<Tabs.ChefLeaderboardFriendsTabController, FriendsChefLeaderBoardModel>(_leaderBoardsModel.Friends)
                        .WithContext(ViewContext)
                        .WithCanvas(_tabsComponent.TabContentPlaceholder);
                
                case ChefLeaderBoardTabType.ChefClass:
                    return _controllerFactory
                        .CreateEx<Tabs.ChefLeaderboardMyChefClassTabController, ClassChefLeaderBoardModel>(_leaderBoardsModel.ChefClass)
                        .WithContext(ViewContext)
                        .WithCanvas(_tabsComponent.TabContentPlaceholder);
                
                default:
                    // Unknown, or any value not listed, has no tab controller and throws.
                    throw new ArgumentOutOfRangeException(nameof(tabKey), tabKey, null);
            }
        }

        protected override void OnDisposeInternal()
        {
        }

        protected override void OnTabActivated(ChefLeaderBoardTabType tabKey)
        {
            // Base handling runs first, then the strip highlight and, for ChefClass, the class-tab
            // processing.
            base.OnTabActivated(tabKey);
            SetActiveTab(tabKey);
        }

        private Task ShowTabAsync(ChefLeaderBoardTabType tab)
        {
            _activeTab = tab;

            // Above the threshold the base class performs the real activation. Below it, only the
            // highlight changes and no tab content is created here, leaving the placeholder to the
            // threshold view.
            if (_leaderBoardsModel.IsChefPointsThresholdReached)
            {
                return ActivateTabAsync(tab);
            }

            SetActiveTab(tab);

            return Task.CompletedTask;
        }

        private void SetActiveTab(ChefLeaderBoardTabType tab)
        {
            _tabsComponent.SetActiveTab(tab);
            if (tab == ChefLeaderBoardTabType.ChefClass)
            {
                ProcessMyClassTabActivation();
            }
        }

        private async void SwitchTab(ChefLeaderBoardTabType tab)
        {
            if (_isTabSwitchingDisabled)
            {
                return;
            }

            // The using block clears the flag once the switch has finished, also if it throws, so
            // a failed switch does not lock the tabs.
            using (DisableTabSwitching())
            {
                // Reported before the tab is shown, for swipes as well as clicks, and even when
                // the requested tab is already active.
                _chefAnalytics.SendLeaderBoardTabClicked(_chefSession.Id, tab);
                await ShowTabAsync(tab);
            }
        }

        private IDisposable DisableTabSwitching()
        {
            _isTabSwitchingDisabled = true;
            return new Disposable(() => _isTabSwitchingDisabled = false);
        }

        private void OnSwiped(SwipeDirection direction)
        {
            // Example with the array Global, Friends, ChefClass: from Global (0) a Right swipe
            // gives -1 and wraps to ChefClass (2). From ChefClass a Left swipe gives 3 and wraps
            // to Global. If _activeTab is not in the array, FindIndex returns -1, so Left lands on
            // Global (0) and Right gives -2, which wraps to ChefClass.
            var index = Array.FindIndex(_tabTypes, t => t == _activeTab);
            index += direction == SwipeDirection.Left ? 1 : -1;

            if (index < 0)
            {
                index = _tabTypes.Length - 1;
            }
            else if (index > _tabTypes.Length - 1)
            {
                index = 0;
            }

            var tabKey = _tabTypes[index];
            SwitchTab(tabKey);
        }

        private void OnTabClicked(ChefLeaderBoardTabType tabType)
        {
            SwitchTab(tabType);
        }

        private static ChefLeaderBoardTabType ConvertToTabType(ChefLeaderBoardType chefLeaderBoardType)
        {
            switch (chefLeaderBoardType)
            {
                case ChefLeaderBoardType.Global:
                    return ChefLeaderBoardTabType.Global;
                case ChefLeaderBoardType.Friends:
                    return ChefLeaderBoardTabType.Friends;
                case ChefLeaderBoardType.ChefClass:
                    return ChefLeaderBoardTabType.ChefClass;
                default:
                    // Any unlisted leaderboard type falls back to the Global tab.
                    return ChefLeaderBoardTabType.Global;
            }
        }

        private async Task ShowThresholdViewAsync()
        {
            // Loaded with high priority and bound to StopToken, so stopping the controller can
            // cancel the download.
            var oper = await _createResourceCommand.ExecuteAsync<IChefLeaderBoardThresholdView>(
                _pathResolver.GetLeaderBoardThresholdViewPath(_chefSession.Id),
                DownloadSettings.WithHighPriority, StopToken);

            // A load that did not complete leaves the page without a threshold view.
            if (!oper.IsCompleted)
            {
                return;
            }

            // The view finished loading after the controller stopped, so it is disposed here
            // instead of being attached.
            if (IsControllerDead)
            {
                oper.Result.Dispose();
                return;
            }

            var thresholdView = oper.Result;

            // Name and avatar come from the current user entry of the Global leaderboard,
            // whichever tab is active. Points come from the session config and the threshold from
            // the model.
            var userModel = _leaderBoardsModel.Global.CurrentUser;
            var avatarModel = _avatarViewModelFactory.Create(userModel.Avatar, userModel.FrameId);

            thresholdView.Setup(_chefSession.LeaderBoardConfig.CurrentChefPoints, _leaderBoardsModel.VisibilityChefPointsThreshold,
                userModel.Name, avatarModel);
            // Added to the same placeholder that tab controllers are built into.
            _tabsComponent.TabContentPlaceholder.AddChild(thresholdView);
        }

        private void UpdateChefClassTabStatus()
        {
            // The class icon always reflects the user's current tier id.
            _tabsComponent.SetChefClass(_chefSession.UserTier.Id);

            var config = _chefSession.LeaderBoardConfig;
            if (!config.ShouldShowLevelUpAnimation)
                return;
            
            // The session config records the indication as shown as soon as it is displayed,
            // before the user opens the ChefClass tab; activating that tab later hides it.
            config.ChefClassLevelUpIndicationShowed = true;
            _tabsComponent.ShowChefClassLevelUpIndication();
        }

        private async void ProcessMyClassTabActivation()
        {
            if (!_leaderBoardsModel.ChefClass.IsNewClassEnteredUserViewed)
            {
                // The flag is set before the await, so activating the tab again while rewards are
                // updating does not raise UpdateRewards a second time.
                _leaderBoardsModel.ChefClass.IsNewClassEnteredUserViewed = true;
                await _chefEventAggregator.UpdateRewards.RaiseAsync();
            }

            // Runs after the rewards update on first viewing, and immediately otherwise.
            _tabsComponent.HideChefClassLevelUpIndication();
        }
    }
}
