/*
 * A popup that shows friends-center entries in a scrollable table and passes user actions out as
 * events. The constructor looks up named nodes, loads the "friends_popup" config into list sizes
 * and text limits, creates the loading bar and wires the tab buttons.
 * CreateScrollableListComponent must run before any member that touches ScrollableListComponent,
 * such as IsInvertNeeded, the notification setters or TryGetFriendTemplateView. Each row view the
 * list creates gets this popup as its observer, so row clicks come back through the On*Clicked
 * handlers and leave as the public events. OnDispose releases the list, search, banner, loading
 * bar and template.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Bsn.Nfc.Models;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Input;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// Implements the observer and config interfaces so it can hand itself to every row view that
    /// CreateScrollableListComponent's factories create.
    /// </summary>
    public class NewFriendsCenterView : Popup<Unit>, INewFriendsCenterView,
        INewFriendsCenterFriendTemplateViewObserver,
        INewFriendsCenterFriendTemplateViewConfig,
        INewFriendsCenterSocialButtonTemplateViewObserver
    {
        private readonly ContainerNode _loadingBarContainer;
        private readonly ContainerNode _rallyButtonContainer;
        private readonly ContainerNode _tableContainer;

        private readonly IControlComponentHolder _notificationsControl;
        private readonly AbstractButtonNode _requestsButton;
        private readonly AbstractButtonNode _addFriendsButton;
        private readonly AbstractButtonNode _rallyFriendsButton;
        private readonly AbstractButtonNode _mitzyButton;

        private readonly IControlComponentHolder _requestsAmountStates;
        private readonly AbstractTextRendererNode _requestsAmount;
        private readonly IControlComponentHolder _requestsContainerStates;

        private readonly IControlComponentHolder _inviteFriendsBlockStates;
        private readonly ContainerNode _bannerPlaceholder;
        /// <summary>
        /// Number of trailing visible columns for which IsInvertNeeded reports true.
        /// </summary>
        private readonly int _columnsCountWithLeftTooltip;

        private readonly NewFriendsCenterFriendTemplateView _template;
        private readonly ScrollableListComponent.Config _listConfig;

        private readonly AbstractScrollBarNode _scroolBarNode;

        /// <summary>
        /// Each event starts with an empty delegate, so handlers can raise it without a null check
        /// even when nobody subscribed.
        /// </summary>
        public event Action<FriendsCenterUserModel, INewFriendsCenterFriendTemplateView, Index> JoinButtonClicked = (a, b, c) => { };
        public event Action<FriendsCenterUserModel, INewFriendsCenterFriendTemplateView> AvatarButtonClicked = (a, b) => { };
        public event Action<SocialButtonModel, INewFriendsCenterSocialButtonTemplateView> ConnectButtonClicked = (a, b) => { };
        public event Action<SocialButtonModel, INewFriendsCenterSocialButtonTemplateView> SyncButtonClicked = (a, b) => { };
        public event Action RallyButtonClicked = () => { };
        public event Action AddFriendButtonClicked = () => { };
        public event Action RequestsButtonClicked = () => { };
        public event Action MitzyButtonClicked = () => { };
        public event Action Appeared = () => { };

        public NewFriendsCenterView(ContainerNode rootNode, IHierarchicContentManager contentManager, AbstractTouchTranslator abstractTouchTranslator, INewFriendsCenterViewsFactory newFriendsCenterViewsFactory) : base(rootNode, contentManager)
        {
            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));

            _loadingBarContainer = rootNode.FindByIdAndVerify<ContainerNode>("loading_bar_ph");
            _notificationsControl = _rootNode.FindByIdAndVerify<IControlComponentHolder>("list_notification_states");
            _rallyButtonContainer = _rootNode.FindByIdAndVerify<ContainerNode>("rally_btn_container");
            _requestsButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("requests_btn");
            _requestsAmountStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("request_amount_cont");
            _requestsAmount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("requests_amount");
            _requestsContainerStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("amount");
            CanvasForMitzyTooltip = _rootNode.FindByIdAndVerify<ContainerNode>("mitzy_placeholder");
            _addFriendsButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("add_friends_btn");
            _rallyFriendsButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("rally_btn");
            _mitzyButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("mitzy_btn");
            _tableContainer = rootNode.FindByIdAndVerify<ContainerNode>("table_container");
            var scroolBarContainer = _rootNode.FindByIdAndVerify<ContainerNode>("scroll_bar_container");
            _scroolBarNode = scroolBarContainer.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            _scroolBarNode.Style = ScrollBarStyle.ScrollArea;
            // The hide behavior gets the container, not the bar node itself.
            _scroolBarNode.HideBehavior = new VisibilityScrollBarHideBehavior(scroolBarContainer);
            var searchNode = _rootNode.FindByIdAndVerify<ControlNode>("search");
            SearchComponent = new SearchComponent(searchNode, abstractTouchTranslator);

            // Copied into properties that row views read back through
            // INewFriendsCenterFriendTemplateViewConfig once SetConfig(this) has run.
            var config = LoadConfig<Config>("friends_popup");
            CityNameVisualLength = config.cityNameVisualLength;
            UserNameLength = config.userNameLength;
            JoinRightDirectionColumnIndex = config.joinRightDirectionColumnIndex;
            _columnsCountWithLeftTooltip = config.columnInvertCount;

            // Used only for its ItemSize in the fixed-size branch of CreateScrollableListComponent
            // and disposed in OnDispose.
            _template = newFriendsCenterViewsFactory.CreateNewFriendsCenterFriendTemplateView();

            LoadingBarView = newFriendsCenterViewsFactory.CreateLoadingBarView();
            // Removed again from the same container in OnDispose.
            _loadingBarContainer.AddChild(LoadingBarView);

            // Columns and rows also set the fixed-size branch's pool of friend views: 3 columns by
            // 4 rows gives 12.
            _listConfig = new ScrollableListComponent.Config
            {
                ColumnsCount = config.columnsCount,
                RowsCount = config.rowsCount,
                ShadowVisibilityThreshold = config.shadowVisibilityThreshold
            };

            // Named handlers, so OnDispose can unsubscribe these three.
            _addFriendsButton.Clicked += OnAddFriendsButtonClicked;
            _requestsButton.Clicked += OnRequestsButtonClicked;
            _rallyFriendsButton.Clicked += () => RallyButtonClicked();
            _mitzyButton.Clicked += OnMitzyButtonClicked;
            _inviteFriendsBlockStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("invite_friends_block");
            _bannerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("promotional_banner_ph");

        }

        public int CityNameVisualLength { get; }
        public int UserNameLength { get; }
        public int JoinRightDirectionColumnIndex { get; }

        public INewFriendsCenterLoadingBarView LoadingBarView { get; }
        public ISearchComponent SearchComponent { get; }
        public IScrollableListComponent ScrollableListComponent { get; private set; }
        /// <summary>
        /// With 5 visible columns and columnInvertCount 2, the threshold is 3, so columns 3 and 4
        /// give true and columns 0 to 2 give false.
        /// </summary>
        public bool IsInvertNeeded => ScrollableListComponent.CurrentIndex.Column >= ScrollableListComponent.VisibleColumnsCount - _columnsCountWithLeftTooltip;
        public ContainerNode CanvasForTooltip => _rootNode;
        public ContainerNode CanvasForMitzyTooltip { get; }

        private INewFriendsCenterDefaultBannerView _bannerView;

        /// <summary>
        /// Assigned only in the dynamic-row branch of CreateScrollableListComponent, and
        /// SetDataBinding uses it from there.
        /// </summary>
        private NewFriendCenterDataBinding _binding;

        public void SetDataBinding(NewFriendsCenterDataModel model)
        {
            _binding.SetDataModel(model);
        }

        public void OnJoinClicked(FriendsCenterUserModel model, INewFriendsCenterFriendTemplateView view)
        {
            // Adds the list's current index as it stands at the moment of the click.
            JoinButtonClicked(model, view, ScrollableListComponent.CurrentIndex);
        }

        public void OnAvatarClicked(FriendsCenterUserModel model, INewFriendsCenterFriendTemplateView view)
        {
            AvatarButtonClicked(model, view);
        }

        public void OnConnectClicked(SocialButtonModel model, INewFriendsCenterSocialButtonTemplateView view)
        {
            ConnectButtonClicked(model, view);
        }

        public void OnSyncClicked(SocialButtonModel model, INewFriendsCenterSocialButtonTemplateView view)
        {
            SyncButtonClicked(model, view);
        }
        
        /// <summary>
        /// Leaves the Mitzy button alone. Disposing the result sets all three buttons back to
        /// enabled, whatever state they had before.
        /// </summary>
        public IDisposable DisableTabsButtons()
        {
            _addFriendsButton.Disabled = true;
            _requestsButton.Disabled = true;
            _rallyFriendsButton.Disabled = true;

            return new DisposableSource(() =>
            {
                _addFriendsButton.Disabled = false;
                _requestsButton.Disabled = false;
                _rallyFriendsButton.Disabled = false;
            });
        }

        public void SetNoFriendsNotification()
        {
            _notificationsControl.ToState("no_friends");
            // Both shadow lines are turned off while the notification replaces the list content;
            // SetEmptyNotification does not touch them.
            ScrollableListComponent.ScrollableTableShadowComponent.SetTopShadowVisibility(false);
            ScrollableListComponent.ScrollableTableShadowComponent.SetBottomShadowVisibility(false);
        }

        public void SetEmptyNotification()
        {
            _notificationsControl.ToState("default");
        }

        public void SetRequestsIndicationVisibility(bool visible) =>
            _requestsAmountStates.ToState(visible ? "visible_amount" : "empty");

        public void SetRequestsIndicationCount(int invitationCount)
        {
            _requestsAmount.SetText(invitationCount.ToString());
        }
        
        /// <summary>
        /// Animates _requestsContainerStates, while StopRequestsIndicationAnimation moves
        /// _requestsAmountStates to "empty". Stopping therefore hides the count rather than
        /// resetting the animated container.
        /// </summary>
        public Task RunRequestsIndicationAnimationAsync(CancellationToken token)
        {
            return _requestsContainerStates.ToStateAsync("anim_first_time").WithFastCancellationSafe(token);
        }

        public void StopRequestsIndicationAnimation()
        {
            _requestsAmountStates.ToState("empty");
        }

        public void SetNoResultsNotification()
        {
            _notificationsControl.ToState("no_results");
            ScrollableListComponent.ScrollableTableShadowComponent.SetTopShadowVisibility(false);
            ScrollableListComponent.ScrollableTableShadowComponent.SetBottomShadowVisibility(false);
        }

        public IDisposable LockMitzyButton()
        {
            // Blocks events rather than setting Disabled. Disposing the returned object unblocks
            // them.
            _mitzyButton.BlockEvents = true;
            return new DisposableSource(() => _mitzyButton.BlockEvents = false);
        }

        public void HideRallyButton()
        {
            _rallyButtonContainer.Hidden = true;
        }

        /// <summary>
        /// Hides the invite block and swaps out any earlier banner, so the placeholder holds at
        /// most one. A click on the new banner raises AddFriendButtonClicked.
        /// </summary>
        public void AddBanner(INewFriendsCenterDefaultBannerView bannerView)
        {
            _inviteFriendsBlockStates.ToState("hide");

            if (_bannerView != null)
            {
                _bannerPlaceholder.RemoveChild(_bannerView);
            }

            _bannerView = bannerView;
            bannerView.OnBannerClicked += () => AddFriendButtonClicked();
            _bannerPlaceholder.AddChild(bannerView);
        }

        public bool TryGetFriendTemplateView(FriendsCenterUserModel userModel, out INewFriendsCenterFriendTemplateView template)
        {
            // Searches only the rows now visible, matching on the Model reference. A user scrolled
            // out of view gives false.
            var visibleItems = ScrollableListComponent
                .GetVisibleItems<INewFriendsCenterFriendTemplateView>(view => view.Model == userModel);

            template = visibleItems?.FirstOrDefault();
            return template != null;
        }

        protected override void OnShowed()
        {
            // Appeared is raised before the base popup's own OnShowed work runs.
            Appeared();
            base.OnShowed();
        }

        protected override void OnDispose()
        {
            SearchComponent.Dispose();
            ScrollableListComponent.Dispose();
            _addFriendsButton.Clicked -= OnAddFriendsButtonClicked;
            _requestsButton.Clicked -= OnRequestsButtonClicked;
            _mitzyButton.Clicked -= OnMitzyButtonClicked;

            if (_bannerView != null)
            {
                _bannerPlaceholder.RemoveChild(_bannerView);
            }

            _loadingBarContainer.RemoveChild(LoadingBarView);

            _template.Dispose();
            
            base.OnDispose();
        }

        /// <summary>
        /// Filled by LoadConfig from the "friends_popup" entry.
        /// </summary>
        private sealed class Config
        {
            public int columnsCount;
            public int rowsCount;
            public float shadowVisibilityThreshold;
            public int columnInvertCount;
            public int cityNameVisualLength;
            public int userNameLength;
            public int joinRightDirectionColumnIndex;
        }

        private void OnMitzyButtonClicked() =>
            MitzyButtonClicked();

        private void OnRequestsButtonClicked() =>
            RequestsButtonClicked();

        private void OnAddFriendsButtonClicked() =>
            AddFriendButtonClicked();

        /// <summary>
        /// Builds the list in one of two ways. With dynamic rows it uses a
        /// NewFriendCenterDataBinding and a NewFriendCenterTableNode placed in _tableContainer and
        /// driven by the scroll bar; that binding is kept for SetDataBinding. Otherwise a
        /// TableNodeBindingBuilder pools columns times rows friend views and one social-button
        /// view, and the list sizes its cells from _template.ItemSize.
        /// </summary>
        public void CreateScrollableListComponent(
            INewFriendsCenterViewsFactory newFriendsCenterViewsFactory, 
            bool hasDynamicSizeRows)
        {
            // Registering the popup as observer lets connect and sync clicks from every pooled
            // button view reach ConnectButtonClicked and SyncButtonClicked.
            Func<NewFriendsCenterSocialButtonTemplateView> socialButtonTemplateViewCreator = () =>
            {
                var btnView = newFriendsCenterViewsFactory.CreateSocialButtonTemplateView();
                btnView.SetObserver(this);
                return btnView;
            };

            // Each friend view gets the popup both as observer for join and avatar clicks and as
            // config for the length limits and the join direction column.
            Func<NewFriendsCenterFriendTemplateView> templateViewFactory = () =>
            {
                var view = newFriendsCenterViewsFactory.CreateNewFriendsCenterFriendTemplateView();
                view.SetObserver(this);
                view.SetConfig(this);
                return view;
            };

            if (hasDynamicSizeRows)
            {
                _binding = new NewFriendCenterDataBinding()
                    .AddBind<FriendsCenterUserModel, NewFriendsCenterFriendTemplateView>(templateViewFactory)
                    .AddBind<SocialButtonModel, NewFriendsCenterSocialButtonTemplateView>(socialButtonTemplateViewCreator);

                var tableNode = new NewFriendCenterTableNode(
                    _rootNode.Game,
                    _rootNode.GetFramePulse(),
                    _binding,
                    _tableContainer,
                    _scroolBarNode);

                ScrollableListComponent = new ScrollableListComponent(_rootNode, _listConfig, tableNode, _binding);
            }
            else
            {
                var dataBinding = new TableNodeBindingBuilder()
                    .Add<FriendsCenterUserModel, NewFriendsCenterFriendTemplateView>(
                        templateViewFactory, 
                        _listConfig.ColumnsCount * _listConfig.RowsCount)
                    .Add<SocialButtonModel, NewFriendsCenterSocialButtonTemplateView>(
                        socialButtonTemplateViewCreator, 
                        1)
                    .Build();

                ScrollableListComponent = new ScrollableListComponent(_rootNode, _listConfig, _template.ItemSize, dataBinding);
            }
        }
    }
}
