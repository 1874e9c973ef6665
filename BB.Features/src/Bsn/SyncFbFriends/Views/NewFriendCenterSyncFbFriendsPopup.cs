/*
 * Shows a popup listing friends to sync in a scrollable grid, with a search field, a select-all
 * checkbox and a send button. User actions are raised as events (SearchChanged, OnUserClicked,
 * SelectAllClicked, SyncClicked, Shown). Whoever listens pushes state back through UpdateData,
 * SelectedFriendsText and SetupSelectAllButton. The grid's shape comes from the "sync_friends"
 * config. Its columnsCount both wraps the flat friend list into rows and turns a touched cell back
 * into a flat list index.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.Bsn.Nfc.Views;
using BB.Features.Bsn.SyncFbFriends.Infrastructure;
using BB.Features.Bsn.SyncFbFriends.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Bsn.SyncFbFriends.Views
{
    public class NewFriendCenterSyncFbFriendsPopup : Popup<Unit>, ISyncFbFriendsPopup
    {
        private readonly AbstractTextRendererNode _selectedCountTextNode;
        private readonly AbstractTextRendererNode _allCountTextNode;
        private readonly CheckBoxNode _selectAllNode;
        private readonly TableNode _friendsTable;
        private readonly IControlComponentHolder _selectedMark;
        private readonly AbstractButtonNode _sendButton;
        private readonly ControlNode _crossSearchContainer;
        private readonly ControlNode _watermark;
        private readonly ContainerNode _friendsPlaceholder;
        private readonly Config _config;
        private readonly ScrollableTableShadowComponent _scrollableTableShadowComponent;
        private readonly ICommonSounds _commonSounds;

        /// <summary>
        /// Every event starts with an empty handler, so raising it needs no null check even when
        /// nobody has subscribed.
        /// </summary>
        public event Action<string> SearchChanged = _ => {};
        public event Action<int> OnUserClicked = _ => {};
        public event Action SelectAllClicked = () => {};
        public event Action Shown = () => {};
        public event Action SyncClicked = () => {};

        public NewFriendCenterSyncFbFriendsPopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            AbstractTouchTranslator touchTranslator,
            ISyncFbFriendsPathProvider pathProvider,
            ICommonSounds commonSounds)
            : base(rootNode, contentManager)
        {
            _commonSounds = commonSounds;
            // The config has to be loaded before the table is built, because rowsCount and
            // columnsCount set the binding's initial capacity: 3 rows and 4 columns give 12.
            _config = LoadConfig<Config>("sync_friends");
            _friendsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>(id: "friends_list_container");
            
            // The viewport and touchable area are both taken from the placeholder's rect, so the
            // table fills the placeholder it is added to further down.
            _friendsTable = new TableNode(Game, binding: null)
            {
                ViewportSize = _friendsPlaceholder.BoundingRect.Size(),
                DefaultColumnResizeMode = ResizeMode.Fixed,
                DefaultRowResizeMode = ResizeMode.Fixed,
                TouchableArea = _friendsPlaceholder.BoundingRect,
                Binding = new TableNodeBindingBuilder()
                    .Add<FriendToSyncViewModel, NewFriendsCenterSyncFbFriendTemplateView>(
                        factory: () => uiFactory.Create<NewFriendsCenterSyncFbFriendTemplateView>(
                            pathProvider.GetSyncFriendTemplatePath()), 
                        initialCapacity: _config.rowsCount * _config.columnsCount)
                    .Build()
            };
            
            var scrollBarNode = rootNode.FindByIdAndVerify<SpriteScrollBarNode>(id: "scroll_bar");
            _friendsTable.VerticalBar = scrollBarNode;
            // The scroll bar shows and hides through the visibility of its "scroll_bar_container"
            // node.
            scrollBarNode.HideBehavior = new BB.UI.ScrollBehavior.VisibilityScrollBarHideBehavior(rootNode.FindByIdAndVerify<ContainerNode>("scroll_bar_container"));
            scrollBarNode.Style = ScrollBarStyle.Mono;
            
            // The shadow depends on the table's scroll offset and the configured threshold.
            // UpdateData calls OnScroll by hand after it resets the offset.
            _scrollableTableShadowComponent = new ScrollableTableShadowComponent(_friendsTable, rootNode, _config.shadowVisibilityThreshold);
            
            _selectedCountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(id: "selected_friends_txt");
            _allCountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(id: "all_friends_txt");
            _selectedMark = _rootNode.FindByIdAndVerify<IControlComponentHolder>(id: "mark");
                
            var searchInput = rootNode.FindByIdAndVerify<TextLineEditorNode>(id: "editor_node");
            // Each text change goes through OnSearchChanged. That includes clearing the field with
            // the cross button, which raises SearchChanged with an empty string and brings the
            // watermark back.
            searchInput.EditableText.TextChanged += OnSearchChanged;
            searchInput.AddHideInputBehavior(touchTranslator);
            _watermark = rootNode.FindByIdAndVerify<ControlNode>(id: "watermark");
            _selectAllNode = rootNode.FindByIdAndVerify<CheckBoxNode>(id: "check");
            _sendButton = rootNode.FindByIdAndVerify<AbstractButtonNode>(id: "send_btn");
            var crossBtn = rootNode.FindByIdAndVerify<AbstractButtonNode>(id: "cross_search_btn");
            _crossSearchContainer = rootNode.FindByIdAndVerify<ControlNode>(id: "go_btn");
            crossBtn.Clicked += () => searchInput.EditableText.Text = "";
            
            _selectAllNode.Clicked += OnSelectAllClicked;
            _sendButton.Clicked += OnSendButtonClicked;
            _friendsTable.IndexTouchUp += OnIndexTouchUp;

            _friendsPlaceholder.AddChild(_friendsTable);

            // The watermark starts in its prompt state to match the empty search field.
            _watermark.ToState("input_prompt");
            
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>(id: "back_btn"));
        }
        
        public void UpdateData(List<FriendToSyncViewModel> friends)
        {
            // A list that arrives after the popup is disposed is ignored, so no model is set on a
            // disposed table.
            if (!_friendsTable.IsDisposed)
            {
                // The model lays the flat list out in rows of columnsCount items. This is the
                // layout that OnIndexTouchUp reverses.
                _friendsTable.DataModel = new WrappedListModel<FriendToSyncViewModel>(friends, _config.columnsCount);
                // Each new list, for example a search result, scrolls back to the top. The shadow
                // is then updated to that offset by hand.
                _friendsTable.ContentOffset = Vector2D.Zero;
                _scrollableTableShadowComponent.OnScroll(_friendsTable.ContentOffset);
                // Here send is enabled only for a non-empty list, while SelectedFriendsText
                // enables it by selected count, so whichever runs last decides the button state.
                EnableSendButton(friends.Count != 0);
            }
        }

        /// <summary>
        /// Reveals both counters and enables send only when at least one friend is selected: (0,
        /// 25) shows "0" and "25" with send disabled.
        /// </summary>
        public void SelectedFriendsText(int count, int max)
        {
            _selectedCountTextNode.Hidden = false;
            _allCountTextNode.Hidden = false;
            _selectedCountTextNode.SetText(count.ToString());
            _allCountTextNode.SetText(max.ToString());
            EnableSendButton(count != 0);
        }

        /// <summary>
        /// The checkbox is set directly, but the mark animates only when its state disagrees with
        /// active. Calling this again with the same value replays nothing.
        /// </summary>
        public void SetupSelectAllButton(bool active)
        {
            _selectAllNode.Checked = active;
            if (active && IsHidden())
            {
                _selectedMark.ToStateAsync("show");
            }
            else if (!active && IsShown())
            {
                _selectedMark.ToStateAsync("hide");
            }
        }

        protected override void OnShowed()
        {
            base.OnShowed();
            // Shown is raised after the base handler, so listeners react once the popup counts as
            // shown.
            Shown();
        }

        protected override void OnDispose()
        {
            // The table is detached from the placeholder and the shadow disposed before the base
            // dispose runs.
            _friendsPlaceholder.RemoveChild(_friendsTable);
            _scrollableTableShadowComponent.Dispose();
            base.OnDispose();
        }

        private void OnSendButtonClicked()
        {
            // SyncClicked runs before the popup closes, so handlers still see it open.
            SyncClicked();
            DoClose(Unit.Nothing);
        }

        /// <summary>
        /// Turns a cell into a flat list index: with columnsCount 3, row 2 and column 1 give 2 * 3
        /// + 1 = 7.
        /// </summary>
        private void OnIndexTouchUp(Index index) => OnUserClicked(index.Row * _config.columnsCount + index.Column);

        private void OnSelectAllClicked()
        {
            // The mark toggles from its own state, not from the checkbox, and the sound follows
            // the checkbox's Checked value after the click. A later SetupSelectAllButton with the
            // same outcome leaves the mark alone.
            _selectedMark.ToStateAsync(IsHidden() ? "show" : "hide");
            _commonSounds.HandleCheckboxSound(_selectAllNode.Checked);
            SelectAllClicked();
        }

        private void OnSearchChanged(string text)
        {
            // Listeners are told first, then the visuals change. A null text and an empty text
            // both count as an empty search.
            SearchChanged(text);
            
            if (!string.IsNullOrEmpty(text))
            {
                _watermark.ToState("disabled");
                _crossSearchContainer.ToState("cross_btn");
            }
            else
            {
                _watermark.ToState("input_prompt");
                _crossSearchContainer.ToState("default");
            }
        }

        private bool IsHidden()
        {
            // "hidden" is the resting state and "hide" the animated one, so a mark still animating
            // out counts as hidden.
            return _selectedMark.InState("hidden") || _selectedMark.InState("hide");
        }

        private bool IsShown()
        {
            // The same applies on the shown side: "static" is resting and "show" is animated.
            return _selectedMark.InState("static") || _selectedMark.InState("show");
        }

        private void EnableSendButton(bool enable)
        {
            // "up" is the enabled button state and "dis" the disabled one.
            _sendButton.ToState(enable ? "up" : "dis");
        }

        /// <summary>
        /// Filled by LoadConfig from the "sync_friends" config when the popup is constructed.
        /// </summary>
        private sealed class Config
        {
            public int columnsCount;
            public int rowsCount;
            public float shadowVisibilityThreshold;
        }
    }
}
