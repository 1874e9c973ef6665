/*
 * Popup that shows the friends list as a grid of tiles, along with friend counts, scroll buttons,
 * top buttons (Facebook connect or sync), a requests panel and a close-on-click-outside handler.
 * The constructor looks up every scene node, forwards button clicks as events, and builds the
 * table. The owner drives it through setters and listens to the events. UpdateTableSize measures
 * how many tiles fit and stores that in _tableSize. It runs on show, on each screen change while
 * shown, and after each top-button state switch. SetFriends builds a data model for the size known
 * at that moment. When the size changes, TableCapacityChanged fires so the owner can supply a new
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BB;
using BB.App.Panels.Side.Friends.FriendsCenter.Models;
using BB.Assets;
using BB.Assets.Nodes;
using BB.Controllers;
using BB.Features.SocialNetwork.Friends.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;

using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

using JetBrains.Annotations;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    public class FriendsCenterView : Popup<Unit>, IFriendsCenterView
    {
        #region Private fields

        private readonly IOverlayFactory _overlayFactory;
        private readonly ScreenManager _screenManager;
        private readonly ProgressBarNode _progress;
        private readonly ContainerNode _friendsPlaceholder;
        private readonly ContainerNode _loadingPlaceholder;
        private readonly AbstractButtonNode _upButton;
        private readonly AbstractButtonNode _downButton;
        private readonly AbstractTextRendererNode _friendsCount;
        private readonly AbstractTextRendererNode _onlineCount;
        private readonly ControlNode _friendsContent;
        private readonly ControlNode _friendsAsset;
        private readonly ContainerNode _buttonsContainer;
        private readonly UpEventDelegateContainerNode _clickHandlerNode;
        private readonly TableNode _friendsTable;
        private readonly ContainerNode _friendSize;
        private readonly FriendsCenterSyncButtonComponent _syncButtonComponent;
        /// <summary>
        /// Completed in OnShowed, after the first table measurement. Shown exposes it, so awaiting
        /// code sees a measured capacity.
        /// </summary>
        private readonly TaskCompletionSource<bool> _showedCompletion = new TaskCompletionSource<bool>();
        private readonly Config _config;

        /// <summary>
        /// Grid size in tiles (columns by rows), as measured by UpdateTableSize. It stays at its
        /// default until the first measurement.
        /// </summary>
        private Size _tableSize;

        #endregion
        #region Events

        /// <summary>
        /// Every event starts with an empty delegate, so it can be raised without a null check.
        /// </summary>
        public event Action BackClicked = delegate { };
        public event Action InviteClicked = delegate { };
        public event Action DownClicked = delegate { };
        public event Action UpClicked = delegate { };
        public event Action SocialConnectClicked = delegate { };
        public event Action<Monosyne.MVC.Index> UserClicked = delegate { };
        public event Action Hide = delegate { };
        public event Action TableCapacityChanged = delegate { };
        public event Action SyncClicked = delegate { };

        #endregion
        #region Public properties

        public override string AssetName => "FriendsCenterNewScene";

        public Task Shown => _showedCompletion.Task;

        public FriendsDataModel DataModel =>
            (FriendsDataModel) _friendsTable.DataModel;

        /// <summary>
        /// Tile capacity derived from _tableSize. It changes whenever UpdateTableSize measures a
        /// new grid.
        /// </summary>
        public int CurrentCapacity =>
            _tableSize.GetArea();

        public int MaxCapacity =>
            _config.maxTableCapacity;

        public ContainerNode FriendDialogPlaceholder { get; }

        public bool UpButtonDisabled
        {
            // Write-only. True puts the button in its "disabled" state and false in its "up"
            // state.
            set => _upButton.ToState(value ? "disabled" : "up");
        }

        public bool DownButtonDisabled
        {
            set => _downButton.ToState(value ? "disabled" : "up");
        }
        
        public IFriendsCenterRequestsComponent FriendsCenterRequestsComponent { get; }

        #endregion

        #region Constructors

        public FriendsCenterView(
            ContainerNode rootNode,
            Monosyne.Content.IHierarchicContentManager contentManager,
            IFriendsCenterViewsFactory friendsCenterViewsFactory,
            IOverlayFactory overlayFactory,
            Func<ControlNode, IFriendsCenterRequestsComponent> friendsCenterRequestsComponentFactory,
            ScreenManager screenManager)
            : base(rootNode, contentManager)
        {
            _overlayFactory = overlayFactory;
            _screenManager = screenManager;

            var button = _rootNode.FindByIdAndVerify<AbstractButtonNode>("invite_btn");
            var backButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("back_btn");
            var btnFacebook = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_facebook");
            var btnSync = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_sync");
            _upButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("scroll_btn_up");
            _downButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("scroll_btn_down");
            _friendsPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("friends_container");
            _friendSize = _rootNode.FindByIdAndVerify<ContainerNode>("friends_size");
            _loadingPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("loading_placeholder");
            _progress = _rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            _friendsCount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_friends");
            _onlineCount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_online");
            _friendsContent = _rootNode.FindByIdAndVerify<ControlNode>("friends_content");
            _friendsAsset = _rootNode.FindByIdAndVerify<ControlNode>("friends_asset");
            _buttonsContainer = _rootNode.FindById<ContainerNode>("btn_container");
            FriendDialogPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("friend_info_dialog_ph");
            FriendsCenterRequestsComponent = friendsCenterRequestsComponentFactory(_rootNode.FindByIdAndVerify<ControlNode>("friends_requests_panel"));
            _syncButtonComponent = new FriendsCenterSyncButtonComponent(_rootNode);

            // The handler node is created with a callback that closes the popup. The requests
            // panel's content bounds are registered as excluded from it from the start.
            _clickHandlerNode = new UpEventDelegateContainerNode(_rootNode.Game, _rootNode, () => DoClose(Unit.Nothing));
            _clickHandlerNode.AddExcludingNode(FriendsCenterRequestsComponent.ContentBounds);
            _rootNode.AddChild(_clickHandlerNode);

            button.Clicked += () => InviteClicked();
            backButton.Clicked += () => BackClicked();
            btnFacebook.Clicked += () => SocialConnectClicked();
            btnSync.Clicked += () => SyncClicked();
            _upButton.Clicked += () => UpClicked();
            _downButton.Clicked += () => DownClicked();

            // CurrentCapacity is evaluated here, during construction and before any
            // UpdateTableSize call. It therefore reflects _tableSize's value at that point. Mitzy
            // models are registered with 1 and user models with that capacity.
            _friendsTable = new TableNode(Game, null)
            {
                DefaultRowResizeMode = ResizeMode.Auto,
                DefaultColumnResizeMode = ResizeMode.Auto,
                Binding = new TableNodeBindingBuilder()
                    .Add<FriendCenterMiztyModel, FriendsCenterListTemplateView>(
                        friendsCenterViewsFactory.CreateFriendListItemView, 1)
                    .Add<FriendsCenterUserModel, FriendsCenterListTemplateView>(
                        friendsCenterViewsFactory.CreateFriendListItemView, CurrentCapacity)
                    .Build()
            };
            _friendsTable.IndexTouch += index => UserClicked(index);
            _friendsPlaceholder.AddChild(_friendsTable);
            
            // Loaded last in the constructor. MaxCapacity and the sync button methods read it, so
            // none of them are used before the constructor finishes.
            _config = LoadConfig<Config>("friends_bar");
        }

        #endregion
        #region Public methods

        public void SetTotalCount(int totalCount)
        {
            // Singular wording only for exactly 1. For example, 1 uses "{0} Friend", while 0 and 2
            // use "{0} Friends". Zero also switches the content to its "no_friends" state.
            _friendsCount.TextRenderer.Format = totalCount == 1 ? "{0} Friend" : "{0} Friends";
            _friendsCount.SetText(totalCount.ToCommaSeparatedString());
            _friendsContent.ToState(totalCount == 0 ? "no_friends" : "has_friends");
        }

        public void SetOnlineCount(int onlineCount)
        {
            _onlineCount.TextRenderer.Format = "({0} Online)";
            _onlineCount.SetText(onlineCount.ToCommaSeparatedString());
        }
        
        public void ShowFacebookConnectButton()
        {
            // After each top-button state switch the grid is measured again. The available height
            // is taken relative to _friendsAsset, whose layout depends on the state.
            _friendsAsset.ToState("facebook" );            
            UpdateTableSize();
        }

        public void ShowSyncButton(int friendsToSyncAmount)
        {
            _friendsAsset.ToState("sync");

            // The cap passed to the sync button comes from the "friends_bar" config.
            _syncButtonComponent.SetFriendsToSync(friendsToSyncAmount, _config.syncButtonFriendsMaxCount);

            UpdateTableSize();
        }

        public void HideTopButtons()
        {
            _friendsAsset.ToState("default");

            UpdateTableSize();
        }

        public void SetSyncTimer(DateTime expirationTime) =>
            _syncButtonComponent.SetupTimer(expirationTime, _config.syncButtonTimeToFlipMs);

        public IDisposable ShowSpinner()
        {
            // The scroll buttons and the table stop taking input while the spinner shows. The
            // blocking is not counted: disposing any returned handle unblocks all three and
            // removes its own spinner.
            _downButton.BlockEvents = true;
            _upButton.BlockEvents = true;
            _friendsTable.BlockEvents = true;

            var spinner = _overlayFactory.ShowSpinner(_loadingPlaceholder);

            return new DisposableSource(() =>
            {
                _downButton.BlockEvents = false;
                _upButton.BlockEvents = false;
                _friendsTable.BlockEvents = false;

                spinner.Dispose();
            });
        }

        public IDisposable ShowOverlay()
        {
            // While the handle lives, the friend dialog placeholder is excluded from the
            // close-on-click handler. Disposing the handle removes that exclusion.
            _clickHandlerNode.AddExcludingNode(FriendDialogPlaceholder);
            return new DisposableSource(() => _clickHandlerNode.RemoveExcludingNode(FriendDialogPlaceholder));
        }

        public void SetFriends(IEnumerable<FriendsCenterUserModel> friends) =>
            _friendsTable.DataModel = new FriendsDataModel(friends.ToArray(), _tableSize);

        public Vector2D Position
        {
            // Marked as used implicitly, so it has no callers in code. Only the X component is
            // used, and it drives the progress bar value.
            [UsedImplicitly]
            set => _progress.Numeric.Value = value.X;
        }

        protected override void OnShowed()
        {
            // The grid is measured before Shown completes. The screen-change subscription lasts
            // only while the popup is shown, and OnHid removes it.
            UpdateTableSize();

            _showedCompletion.SetResult(true);

            _screenManager.ScreenChanged += OnScreenChanged;

            base.OnShowed();
        }
        
        protected override void OnHid()
        {
            _screenManager.ScreenChanged -= OnScreenChanged;

            base.OnHid();
        }

        protected override void OnDispose()
        {
            // Detaches the table and the click handler that the constructor added to the scene,
            // then disposes the sync button's timer component.
            _friendsPlaceholder.RemoveChild(_friendsTable);
            _rootNode.RemoveChild(_clickHandlerNode);

            _syncButtonComponent.Dispose();
            
            base.OnDispose();
        }

        protected override void OnHiding()
        {
            base.OnHiding ();

            // When the requests page is open, it is hidden together with its button. Otherwise
            // only the button is hidden. Either way the Hide event follows.
            if(FriendsCenterRequestsComponent.RequestsPageActive)
            {
                FriendsCenterRequestsComponent.HideWithButton();
            }
            else
            {
                FriendsCenterRequestsComponent.HideButton();
            }

            Hide();
        }

        #endregion

        #region Private methods

        private void OnScreenChanged() =>
            UpdateTableSize();

        /// <summary>
        /// Measures how many friend tiles fit. Models are recalculated first so the world
        /// transforms and relative positions are current. The available height is the vertical gap
        /// between the friends placeholder and the buttons container, both measured relative to
        /// _friendsAsset. Example: placeholder width 600 and gap 410.2 give coverRect 600x411. With
        /// tile 200x100 and Y scale 0.5, the tile becomes 100x50 and tableRect 300x206, giving a
        /// 3x4 grid. With scale 1, 600x411 over 200x100 also gives 3x4.
        /// </summary>
        private void UpdateTableSize()
        {
            _rootNode.CalculateModels();
            _friendSize.TransformModel.WorldTransform.Transform.ExtractScale(out var friendScale);
            var friendSizeScale = friendScale.Y;
            var friendSizePosition = _friendsPlaceholder.CalculateRelativePosition(_friendsAsset);
            var buttonsContainerPosition = _buttonsContainer.CalculateRelativePosition(_friendsAsset);
            var friendSizeDiffStep = buttonsContainerPosition.Y - friendSizePosition.Y;

            var coverRect = new Rectangle(0, 0,
                _friendsPlaceholder.BoundingRect.Width,
                (int) Math.Ceiling(friendSizeDiffStep));

            Size friendSize;
            Rectangle tableRect;

            // Only a scale strictly between 0 and 1 shrinks both the tile and the area measured.
            // Any other scale uses the unscaled tile against the full coverRect.
            if (friendSizeScale is > 0 and < 1)
            {
                friendSize = new Size(
                    (int) Math.Floor(_friendSize.BoundingRect.Width * friendSizeScale),
                    (int) Math.Floor(_friendSize.BoundingRect.Height * friendSizeScale));

                tableRect = new Rectangle(0, 0,
                    (int)Math.Ceiling(_friendsPlaceholder.BoundingRect.Width * friendSizeScale),
                    (int)Math.Ceiling(friendSizeDiffStep * friendSizeScale));
            }
            else
            {
                friendSize = _friendSize.BoundingRect.Size();
                tableRect = coverRect;
            }

            // The table's bounds, touch area and viewport always use the unscaled coverRect,
            // whichever branch ran.
            _friendsTable.BoundingRect = coverRect;
            _friendsTable.TouchableArea = coverRect;
            _friendsTable.ViewportSize = coverRect.Size();

            var oldTableSize = _tableSize;
            _tableSize = new Size(
                tableRect.Width / friendSize.Width,
                tableRect.Height / friendSize.Height);

            // Fires only on a real change in grid size. This includes the first measurement when
            // it differs from the default.
            if (!Size.Equals(oldTableSize, _tableSize))
                TableCapacityChanged();
        }

        #endregion

        /// <summary>
        /// Filled by LoadConfig from the "friends_bar" config. maxTableCapacity backs MaxCapacity,
        /// and the two sync fields go to the sync button component.
        /// </summary>
        private sealed class Config
        {
            #region Public fields

            public int maxTableCapacity;
            public int syncButtonTimeToFlipMs;
            public int syncButtonFriendsMaxCount;

            #endregion
        }
    }
}
