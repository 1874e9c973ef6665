/*
 * Shows a popup listing friends in an eight-column table, with a search field, a select-all
 * checkbox, selected and total counters, and a send button. The popup keeps no selection itself.
 * Each input is forwarded as an event: search text, flat friend index, select-all, shown or sync.
 * The subscriber pushes results back through UpdateData, SelectedFriendsText and
 * SetupSelectAllButton. Cells come from FriendToSyncBinding, which pools views built from the path
 * provider. Sending raises SyncClicked and then closes the popup.
 */
using System;
using System.Collections.Generic;

using BB.Assets;
using BB.Controllers;
using BB.Features;
using BB.Features.Assets.Common;
using BB.Features.Bsn.SyncFbFriends.Infrastructure;
using BB.Features.Bsn.SyncFbFriends.Models;
using BB.Features.Utils;

using BB.MonosyneExt;
using BB.UI.ModelView;

using Monosyne;
using Monosyne.Content;
using Monosyne.Input;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Bsn.SyncFbFriends.Views
{
    public class SyncFbFriendsPopup : Popup<Unit>, ISyncFbFriendsPopup
    {
        /// <summary>
        /// Row width of the table. UpdateData and OnIndexTouchUp must agree on it, since the first
        /// lays the flat list into rows and the second turns a cell back into a flat index.
        /// </summary>
        public const int FriendsPerRow = 8;

        public const int VisibleRowsNumber = 4;

        /// <summary>
        /// Each event starts with an empty handler, so the Invoke calls below need no null check.
        /// </summary>
        public event Action<string> SearchChanged = _ => { };

        public event Action<int> OnUserClicked = _ => { };

        public event Action SelectAllClicked = () => { };

        public event Action Shown = () => { };

        public event Action SyncClicked = () => { };

        private readonly ICommonSounds _commonSounds;

        private readonly AbstractTextRendererNode _selectedCountTextNode;

        private readonly AbstractTextRendererNode _allCountTextNode;

        private readonly CheckBoxNode _selectAllNode;

        private readonly TableNode _friendsTable;
 

        public SyncFbFriendsPopup(ContainerNode rootNode,
                                  IHierarchicContentManager contentManager,
                                  IUiFactory uiFactory,
                                  AbstractTouchTranslator touchTranslator,
                                  ISyncFbFriendsPathProvider pathProvider,
                                  ICommonSounds commonSounds,
                                  IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            _commonSounds = commonSounds;

            var friendsListPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("friends_list_ph");
            // The table takes the placeholder's size and touch area, and it is added as the
            // placeholder's child only at the end of the constructor.
            _friendsTable = new TableNode(Game, new FriendToSyncBinding(uiFactory, pathProvider));
            _friendsTable.ViewportSize = friendsListPlaceholder.BoundingRect.Size();
            _friendsTable.TouchableArea = friendsListPlaceholder.BoundingRect;
            _friendsTable.DefaultColumnResizeMode = ResizeMode.Customized;
            _friendsTable.DefaultRowResizeMode = ResizeMode.Customized;

            var scrollNode = rootNode.FindByIdAndVerify<SpriteScrollBarNode>("scroll_bar");
            _friendsTable.VerticalBar = scrollNode;
            // The bar's visibility is driven by the container that has the same id.
            scrollNode.HideBehavior =
                new UI.ScrollBehavior.VisibilityScrollBarHideBehavior(rootNode.FindByIdAndVerify<ContainerNode>("scroll_bar"));

            _selectedCountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("selected_friends_txt");
            _allCountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("all_friends_txt");

            var searchNode = rootNode.FindByIdAndVerify<TextLineEditorNode>("editor_node");
            // Each text change is forwarded unfiltered, and any filtering is up to the subscriber.
            searchNode.EditableText.TextChanged += s => SearchChanged.Invoke(s);
            searchNode.AddHideInputBehavior(touchTranslator);

            _selectAllNode = rootNode.FindByIdAndVerify<CheckBoxNode>("select_all_btn");
            _selectAllNode.Clicked += OnSelectAllClicked;

            var closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close");
            HandleCloseButton(closeButton);

            var sendButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("send_btn");
            sendButton.Clicked += OnSendButtonClicked;

            _friendsTable.IndexTouchUp += OnIndexTouchUp;

            friendsListPlaceholder.AddChild(_friendsTable);
            // Enter triggers the send button only when the keyboard settings ask for it.
            sendButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public void UpdateData(List<FriendToSyncViewModel> friends)
        {
            // Skips the update once the table is disposed. Otherwise a new model replaces the old
            // one, and the offset goes back to zero so the list starts at the top after each
            // search.
            if (!_friendsTable.IsDisposed)
            {
                _friendsTable.DataModel = new WrappedListModel<FriendToSyncViewModel>(friends, FriendsPerRow);
                _friendsTable.ContentOffset = Vector2D.Zero;
            }
        }

        public void SelectedFriendsText(int count, int max)
        {
            // Both counters are made visible before their numbers are written.
            _selectedCountTextNode.Hidden = false;
            _allCountTextNode.Hidden = false;
            _selectedCountTextNode.SetText(count.ToString());
            _allCountTextNode.SetText(max.ToString());
        }

        public void SetupSelectAllButton(bool active)
        {
            // Lets the subscriber set the checkbox to match the current selection.
            _selectAllNode.Checked = active;
        }

        protected override void OnShowed()
        {
            base.OnShowed();
            // Shown fires only after the base show logic has run.
            Shown.Invoke();
        }

        private void OnSelectAllClicked()
        {
            // The sound plays before the event, on every click.
            _commonSounds.PlayCheckBoxSound();
            SelectAllClicked.Invoke();
        }

        private void OnIndexTouchUp(Index index)
        {
            _commonSounds.PlayCheckBoxSound();
            // Turns the touched cell back into an index into the list given to UpdateData. For
            // example, row 2, column 3 gives 2 * 8 + 3 = 19.
            OnUserClicked.Invoke(index.Row * FriendsPerRow + index.Column);
        }

        private void OnSendButtonClicked()
        {
            // SyncClicked runs before DoClose, so handlers act while the popup is still open. The
            // popup then closes with Unit.Nothing as its result.
            SyncClicked.Invoke();
            DoClose(Unit.Nothing);
        }
    }
}
