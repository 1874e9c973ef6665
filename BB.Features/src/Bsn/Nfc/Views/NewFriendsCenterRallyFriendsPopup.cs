/*
 * Shows a scrollable grid of friend cells that the player can tick one by one or all at once, plus
 * a selection counter, a send button, a search field, a reward label, an info button and a loading
 * overlay. The popup keeps no selection state of its own: it raises events for search text,
 * select-all, send and info clicks, and outside code drives the display back through its setter
 * methods. Each grid cell is a `NewFriendsCenterRallyFriendTemplateView` bound to one
 * `FriendViewModel`. The cell writes checkbox toggles into that model and redraws itself when the
 * model raises its `Selected` or `Enabled` events.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Features.GiftCenter.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;

namespace BB.Features.Bsn.Nfc.Views {
    /// <summary>
    /// Finds every widget by id in the constructor, and `FindByIdAndVerify` is relied on to reject
    /// a missing node. After that it only switches visual states and forwards clicks.
    /// </summary>
    public class NewFriendsCenterRallyFriendsPopup : Popup<InviteFriends.InviteFriendsPopupResult>, INewFriendsCenterRallyFriendsPopup {
        private readonly ContainerNode _tableContainer;
        private readonly TableNode _tableNode;
        private readonly ScrollableTableShadowComponent _scrollableTableShadowComponent;
        private readonly IControlComponentHolder _listNotificationsState;
        private readonly INewFriendsCenterLoadingBarView _loadingBarView;
        private readonly ControlNode _tableControl;
        private readonly ContainerNode _loadingBarContainer;
        private readonly AbstractButtonNode _sendButton;
        private readonly CheckBoxNode _selectAllCheckbox;
        private readonly Features.Assets.Common.ICommonSounds _commonSounds;
        private readonly AbstractTextRendererNode _selectedCounterText;
        private readonly AbstractTextRendererNode _earnCreditsLabel;
        private readonly IControlComponentHolder _selectedMark;
        private readonly IControlComponentHolder _checkBoxAvailabilityStates;
        
        /// <summary>
        /// Each event starts with an empty handler, so the `Invoke` calls below need no null check
        /// even when nobody has subscribed.
        /// </summary>
        public event Action<string> SearchTextChanged = _ => {};
        public event Action<bool> SelectAllStateChanged = _ => {};
        public event Action InviteClicked = () => {};
        public event Action InfoClicked = () => {};

        public NewFriendsCenterRallyFriendsPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            INewFriendsCenterViewsFactory friendsCenterViewsFactory,
            Features.Assets.Common.ICommonSounds commonSounds,
            Monosyne.Input.AbstractTouchTranslator touchTranslator
            ) : base(rootNode, contentManager)
        {
            _commonSounds = commonSounds;

            _tableContainer = _rootNode.FindByIdAndVerify<ContainerNode>("friends_list_container");

            // The table is built in code rather than taken from the layout, and is sized to the
            // placeholder's bounds so it takes up the container's area and receives touches there.
            _tableNode = new TableNode(Game);
            _tableNode.ViewportSize = _tableContainer.BoundingRect.Size();
            _tableNode.TouchableArea = _tableContainer.BoundingRect;
            _tableNode.DefaultColumnResizeMode = ResizeMode.Expand;
            _tableNode.DefaultRowResizeMode = ResizeMode.Expand;
            
            _listNotificationsState = _rootNode.FindByIdAndVerify<IControlComponentHolder>("list_notification_states");
            _tableControl = _rootNode.FindByIdAndVerify<ControlNode>("list_container");
            _loadingBarContainer = _rootNode.FindByIdAndVerify<ContainerNode>("loading_bar_ph");
            _sendButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("rally_btn");
            _selectAllCheckbox = _rootNode.FindByIdAndVerify<CheckBoxNode>("check");
            _selectedCounterText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("selected_counter_txt");
            _earnCreditsLabel = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("earn_credits_lbl");

            var scrollBarContnode_ = _rootNode.FindByIdAndVerify<ContainerNode>("scroll_bar_container");
            var verticalScrollBarNode = scrollBarContnode_.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            _selectedMark = _rootNode.FindByIdAndVerify<IControlComponentHolder>("mark");
            _checkBoxAvailabilityStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("cb_switcher");
            InfoTooltipContainer = _rootNode.FindByIdAndVerify<ContainerNode>("rally_tooltip_placeholder");

            _tableNode.VerticalBar = verticalScrollBarNode;
            verticalScrollBarNode.Style = Monosyne.Scene.ScrollBarStyle.Dynamic;
            // The hide behaviour is given the outer container rather than the bar itself, so it is
            // the whole scroll bar container whose visibility is handled.
            verticalScrollBarNode.HideBehavior = new BB.UI.ScrollBehavior.VisibilityScrollBarHideBehavior(scrollBarContnode_);

            _tableContainer.AddChild(_tableNode);
            
            var searchPlaceholder = _rootNode.FindByIdAndVerify<ControlNode>("search");
            SearchComponent = new SearchComponent(searchPlaceholder, touchTranslator);
            
            // Grid dimensions and the shadow threshold come from the `rally_friends_popup` config
            // rather than from the layout.
            var config = LoadConfig<Config>("rally_friends_popup");
            
            VisibleColumnsCount = config.columnsCount;
            VisibleRowsCount = config.rowsCount;
            // For example, 3 columns and 4 rows give 12, the count passed to the binding builder
            // together with the factory that creates each cell view.
            VisibleFriendsCount = VisibleRowsCount * VisibleColumnsCount;
            _tableNode.Binding = new TableNodeBindingBuilder()
                .Add<FriendViewModel, NewFriendsCenterRallyFriendTemplateView>(friendsCenterViewsFactory.CreateRallyTemplateView, VisibleFriendsCount)
                .Build();
            // The handler reads `Checked` at click time and forwards that value, so listeners
            // receive the checkbox state after the click.
            _selectAllCheckbox.Clicked += SelectAllButtonClicked;
            _sendButton.Clicked += () => InviteClicked.Invoke();
            
            _rootNode.FindByIdAndVerify<AbstractButtonNode>("info_btn").Clicked += () => InfoClicked.Invoke();

            // The shadow component watches `_tableNode` and uses `shadowVisibilityThreshold` to
            // decide when its shadow is visible.
            _scrollableTableShadowComponent = new ScrollableTableShadowComponent(_tableNode, rootNode, config.shadowVisibilityThreshold);

            _loadingBarView = friendsCenterViewsFactory.CreateLoadingBarView();
            _loadingBarContainer.AddChild(_loadingBarView);

            // The navigation component receives the base popup's close handler, so its close
            // control closes the popup the same way.
            NavigationComponent = new NewFriendsCenterPopupNavigationComponent(rootNode, HandleCloseButton);
        }

        public IFramePulse FramePulse => Content.GetFramePulse();
        public ISearchComponent SearchComponent { get; }
        public ContainerNode InfoTooltipContainer { get; }
        public INewFriendsCenterPopupNavigationComponent NavigationComponent { get; }
        public int VisibleColumnsCount { get; }
        public int VisibleRowsCount { get; }
        public int VisibleFriendsCount { get; }
    
        /// <summary>
        /// Setting `BlockEvents` stops clicks from reaching the checkbox, and the `dimmed` state
        /// shows it as unavailable. `EnableSelectWidgets` reverses both.
        /// </summary>
        public void DisableSelectWidgets()
        {
            _selectAllCheckbox.BlockEvents = true;
            _selectAllCheckbox.ToState("disabled");
            _checkBoxAvailabilityStates.ToState("dimmed");
        }

        public void EnableSelectWidgets()
        {
            _selectAllCheckbox.BlockEvents = false;
            _selectAllCheckbox.ToState("up");
            _checkBoxAvailabilityStates.ToState("default");
        }
        public void SetCreditsText(string credits)
        {
            _earnCreditsLabel.SetText(credits);
        }
        
        /// <summary>
        /// Cancels any scroll in progress, then locks the table and search while the bar is shown.
        /// Disposing the returned object hides the bar and unlocks both, so callers must keep it
        /// and dispose it when loading ends.
        /// </summary>
        public IDisposable ShowLoading(bool hideFriends)
        {
            _tableNode.ScrollBehaviour.Cancel();
            _tableControl.BlockEvents = true;
            SearchComponent.DisableSearch();
            _loadingBarView.LoadingBarComponent.Show();
            return new DisposableSource(() =>
            {
                _loadingBarView.LoadingBarComponent.Hide();
                _tableControl.BlockEvents = false;
                SearchComponent.EnableSearch();
            });
        }

        /// <summary>
        /// Plays the `show` or `hide` transition, while `SetSelectAllLayout` jumps straight to
        /// `static` or `hidden` without animating.
        /// </summary>
        public void AnimateSelectAll()
        {
            _selectedMark.ToState(_selectAllCheckbox.Checked ? "show" : "hide");
        }

        public void SetSelectAllLayout()
        {
            _selectedMark.ToState(_selectAllCheckbox.Checked ? "static" : "hidden");
        }

        public void SetSelectAll(bool isSelect)
        {
            _selectAllCheckbox.Checked = isSelect;
        }

        /// <summary>
        /// With 0 selected the button goes to `disabled`; with 3 it goes to `up`.
        /// </summary>
        public void SetSendButtonState(int selectedCount)
        {
            _sendButton.ToState(selectedCount > 0 ? "up" : "disabled");
        }
       
        /// <summary>
        /// With 2 of 10 friends selected the label reads `2/10`.
        /// </summary>
        public void SetSelectedFriendsText(int selected, int total)
        {
            _selectedCounterText.SetText($"{selected}/{total}");
        }

        /// <summary>
        /// Replaces the whole data model, laid out across `VisibleColumnsCount` columns. The shadow
        /// is updated from the current offset, and then the view scrolls back to the top.
        /// </summary>
        public void UpdateData(FriendViewModel[] friends)
        {
            _tableNode.DataModel = new WrappedListModel<FriendViewModel>(friends, VisibleColumnsCount);
            _scrollableTableShadowComponent.OnScroll(_tableNode.ContentOffset);
            _tableNode.ScrollTo(Vector2D.Zero);
        }

        public void SetNoFriendsLayout()
        {
            _listNotificationsState.ToState("no_friends");
        }
        
        public void SetDefaultFriendsLayout()
        {
            _listNotificationsState.ToState("default");
        }

        public void AnimateSelectAllUncheck()
        {
            _selectedMark.ToState("hide");
        }

        public void AnimateSelectAllCheck()
        {
            _selectedMark.ToState("show");
        }

        /// <summary>
        /// Detaches the table and loading bar that the constructor added, and disposes the search
        /// and shadow components before the base class cleans up.
        /// </summary>
        protected override void OnDispose()
        {
            SearchComponent.Dispose();
            _tableContainer.RemoveChild(_tableNode);
            _loadingBarContainer.RemoveChild(_loadingBarView);
            _scrollableTableShadowComponent.Dispose();
            base.OnDispose();
        }

        private void SelectAllButtonClicked()
        {
             // The sound and the event both use the checked state as it stands after the click.
             _commonSounds.HandleCheckboxSound(_selectAllCheckbox.Checked);
             SelectAllStateChanged.Invoke(_selectAllCheckbox.Checked);
        }
        
        /// <summary>
        /// Filled from the `rally_friends_popup` config, and its field names must match the keys
        /// there.
        /// </summary>
        private sealed class Config
        {
            public int columnsCount;
            public int rowsCount;
            public float shadowVisibilityThreshold;
        }
    }
    
    /// <summary>
    /// A single grid cell. It is reused for different friends through `SetData`, so every piece of
    /// per-friend state is reset there and event subscriptions follow the current model.
    /// </summary>
    public class NewFriendsCenterRallyFriendTemplateView : UiControl, IDataView<FriendViewModel>, IScrollItem
    {
        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly ContainerNode _avatarContainer;
        private readonly User.Avatar.Views.IUserAvatarView _userAvatarView;
        private readonly User.Avatar.IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly CheckBoxNode _selectedCheckBox;
        private readonly AbstractTextRendererNode _userName;
        private readonly Features.Assets.Common.ICommonSounds _sounds;
        private readonly IControlComponentHolder _selectedMark;
        private readonly IControlComponentHolder _checkBoxAvailabilityStates;
        
        /// <summary>
        /// Stays null until the first `SetData` call.
        /// </summary>
        private FriendViewModel _model;
        
        public NewFriendsCenterRallyFriendTemplateView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            User.Avatar.Views.IUserAvatarViewFactory userAvatarViewFactory,
            User.Avatar.IUserAvatarViewModelFactory avatarViewModelFactory,
            Features.Assets.Common.ICommonSounds sounds
        ) : base(rootNode, contentManager)
        {
            _avatarViewModelFactory = avatarViewModelFactory;
            _sounds = sounds;

            _avatarContainer = rootNode.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
            _userAvatarView = userAvatarViewFactory.Create(_avatarContainer.BoundingRect.Size());
            _avatarContainer.AddChild(_userAvatarView);
            _selectedCheckBox = _rootNode.FindByIdAndVerify<CheckBoxNode>("check");
            _userName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_name");
            _selectedMark = _rootNode.FindByIdAndVerify<IControlComponentHolder>("mark");
            _checkBoxAvailabilityStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("cb_switcher");
            _selectedCheckBox.StateChanged += OnStateChanged;
            _selectedCheckBox.Clicked += OnClicked;
            
            // Collects the layers that the scroll table renders for this cell. They are exposed
            // through `Views`.
            _rootNode.ExtractLayersForScrollItem(out _views);
        }

        private void OnClicked()
        {
            _sounds.HandleCheckboxSound(_selectedCheckBox.Checked);
        }

        /// <summary>
        /// Acts only when the checkbox and model disagree, so setting `Checked` from the model in
        /// `SetItemSelected` causes no write-back. If a user ticks a friend whose `IsSelectable` is
        /// false, the box is forced back to unchecked and the model stays unselected. Otherwise the
        /// new value is copied to `IsSelected`.
        /// </summary>
        private void OnStateChanged(int state)
        {
            if (_model.IsSelected != _selectedCheckBox.Checked)
            {
                if (!_model.IsSelectable)
                {
                    _selectedCheckBox.Checked = false;
                    return;
                }

                _model.IsSelected = _selectedCheckBox.Checked;
            }
        }

        /// <summary>
        /// Unsubscribes from the previous model before swapping, so a reused cell stops reacting to
        /// the friend it showed before. Layout is applied with the static states, so a recycled
        /// cell does not animate.
        /// </summary>
        public void SetData(FriendViewModel model, int tag = 0)
        {
            Unsubscribe();
            _model = model;
            Subscribe();
            
            SetItemSelected(_model);
            SetSelectItemLayout();
            Enabled(_model.IsEnabled);
            
            _userName.SetTextInToBounds(_model.UserName);
            // Requests both the level badge and the online indicator for the avatar.
            User.Avatar.Views.SocialIndicationViewModel viewModel = new User.Avatar.Views.SocialIndicationViewModel(
                User.Avatar.Models.UserAvatarIndicationType.Level |
                User.Avatar.Models.UserAvatarIndicationType.OnlineIndication,
                model.Level,
                _model.IsOnline,
                _model.UseSocialIcon,
                false
            );
            _userAvatarView.ViewModel = _avatarViewModelFactory.Create(_model.Avatar, _model.FrameId, viewModel);
        }
        
        public IReadOnlyList<GameComponent> Views => _views;
        
        public Size ItemSize => _rootNode.BoundingRect.Size();
        
        /// <summary>
        /// Must run only after `_model` is assigned. `SetData` keeps that order.
        /// </summary>
        private void Subscribe()
        {
            _model.Selected += Selected;
            _model.Enabled += Enabled;
        }

        private void Unsubscribe()
        {
            // The null check covers the first `SetData` call, when no model has been bound yet.
            if (_model != null)
            {
                _model.Selected -= Selected;
                _model.Enabled -= Enabled;
            }
        }

        /// <summary>
        /// Runs when the model's selection changes from elsewhere, for example a select-all. It
        /// syncs the checkbox and then animates the mark.
        /// </summary>
        private void Selected(FriendViewModel viewModel)
        {
            SetItemSelected(viewModel);
            AnimateSelectItem();
        }

        private void SetItemSelected(FriendViewModel viewModel)
        {
            _selectedCheckBox.Checked = viewModel.IsSelected;
        }

        private void AnimateSelectItem()
        {
            _selectedMark.ToState(_selectedCheckBox.Checked ? "show" : "hide");
        }
        
        private void SetSelectItemLayout()
        {
            _selectedMark.ToState(_selectedCheckBox.Checked ? "static" : "hidden");
        }

        /// <summary>
        /// A cell is usable only when it is both enabled and selectable. For example, `enabled`
        /// true with `IsSelectable` false still dims the cell and blocks its checkbox.
        /// </summary>
        private void Enabled(bool enabled)
        {
            if (enabled && _model.IsSelectable)
            {
                EnableFriendTemplate();
                return;
            }
            
            DisableFriendTemplate();
        }

        private void EnableFriendTemplate()
        {
            _selectedCheckBox.BlockEvents = false;
            _checkBoxAvailabilityStates.ToState("default");
        }
                
        private void DisableFriendTemplate()
        {
            _selectedCheckBox.BlockEvents = true;
            _checkBoxAvailabilityStates.ToState("dimmed");
        }

        /// <summary>
        /// Removes the avatar view that the constructor added to the placeholder.
        /// </summary>
        protected override void OnDispose()
        {
            _avatarContainer.RemoveChild(_userAvatarView);
            base.OnDispose();
        }
    }
}
