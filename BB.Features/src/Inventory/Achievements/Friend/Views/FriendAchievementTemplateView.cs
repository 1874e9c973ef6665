/*
 * Renders one friend achievement cell from a scene template by sending named events to state
 * machines on child nodes and by setting texts. InitializeComponents resolves the nodes by id.
 * SetData then applies size, background and collection type, followed by either the open or the
 * closed content. ItemSize reports the bounding size of whichever size button matches the last
 * state. An open cell uses the size3 layout, a yellow background, a subtitle and collection dates.
 * A closed cell uses size1 and a blue or light blue background, and it hides those parts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BB.Assets;
using BB.Features.Inventory.Achievements.Friend.Models;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tools;
using PackageAttributes;
using BB.Features.City.Models;

namespace BB.Features.Inventory.Achievements.Friend.Views
{
    /// <summary>
    /// Ties the view to the achievements_template_friends.object scene in the inventory package.
    /// </summary>
    [SceneResource("builtin/features/inventory/inventory", "achievements_template_friends.object")]
    public class FriendAchievementTemplateView : UiControl, IFriendAchievementTemplateView
    {
        /// <summary>
        /// The root node is the only view exposed through Views.
        /// </summary>
        private readonly IReadOnlyList<GameComponent> _views;

        private FriendAchievementViewModel _viewModel;
        /// <summary>
        /// Starts at size1's size and is replaced by SetItemSize on every SetData.
        /// </summary>
        private Size _itemSize;

        private ControlNode _bg;
        private ControlNode _size_cont;
        private ControlNode _collection_type_friend;
        private ControlNode _collection_type;
        private ControlNode _text_date;
        private ControlNode _text_date_friend;
        private TtfTextNode _text_city;
        private ControlNode _subtitle;
        private ButtonNode _size1;
        private ButtonNode _size3;
        private ControlNode _achievement_icon_friend;
        private ControlNode _achievement_icon;
        private MultilineBitmapTextNode _text_subtitle;
        private MultilineBitmapTextNode _text_date_text_date;
        private MultilineBitmapTextNode _text_date_friend_text_date;

        public FriendAchievementTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            // _size1 is assigned only in InitializeComponents, so the node lookups must already
            // have run when the constructor body reads it. Before any SetData, the reported item
            // size is the closed one.
            _views = new[] { _rootNode };
            _itemSize = _size1.BoundingRect.Size();
        }

        #region implementation of IContentView

        public IReadOnlyList<GameComponent> Views => _views;

        #endregion

        #region implementation of IFriendAchievementTemplateView

        /// <summary>
        /// Read by callers laying out rows; it reflects the layout chosen by the most recent
        /// SetData.
        /// </summary>
        public Size ItemSize => _itemSize;

        /// <summary>
        /// Each step sends an event for both open and closed cases, so rebinding this template to
        /// different data replaces the previous look. Only SetItemType can leave a node unchanged.
        /// </summary>
        public void SetData(FriendAchievementViewModel model, Int32 tag = 0)
        {
            _viewModel = model;
            SetItemSize(_viewModel);
            SetItemBackground(_viewModel);

            SetItemType(_viewModel);

            // Open and closed share AsCommon; only the open path fills and shows the subtitle and
            // dates.
            if (_viewModel.IsOpen)
            {
                SetAsOpen(_viewModel);
                return;
            }

            SetAsClose(_viewModel);
        }

        #endregion

        /// <summary>
        /// ItemSize must follow the layout switch. Once size3 is selected, its bounding rect
        /// becomes the reported size, so an open row reports size3's size for layout.
        /// </summary>
        private void SetItemSize(FriendAchievementViewModel viewModel)
        {
            if (viewModel.IsOpen)
            {
                Size_cont_Size3();
                _itemSize = _size3.BoundingRect.Size();
            }
            else
            {
                Size_cont_Size1();
                _itemSize = _size1.BoundingRect.Size();
            }
        }

        /// <summary>
        /// Priority order: open beats collected, and collected beats not collected.
        /// </summary>
        private void SetItemBackground(FriendAchievementViewModel viewModel)
        {
            if (viewModel.IsOpen)
            {
                Bg_BgYellowSmall();
                return;
            }

            // If either player has collected the achievement, the background is light blue. An
            // even OrderId gets the solid colour and an odd one the alpha variant, so rows
            // alternate: OrderId 4 gives bg_lightblue and 5 gives bg_lightblue_alpha. A negative
            // odd OrderId yields a remainder of -1, which also counts as odd here.
            if (viewModel.IsCollected || viewModel.IsCollectedByFriend)
            {
                if (viewModel.OrderId % 2 == 0)
                {
                    Bg_BgLightblue();
                }
                else
                {
                    Bg_BgLightblueAlpha();
                }
                return;
            }

            // Uncollected rows follow the same parity rule: OrderId 2 gives bg_blue and 3 gives
            // bg_blue_alpha.
            if (viewModel.OrderId % 2 == 0)
            {
                Bg_BgBlue();
            }
            else
            {
                Bg_BgBlueAlpha();
            }
        }

        private void SetItemType(FriendAchievementViewModel viewModel)
        {
            // Own and friend collection type nodes are always switched together. Any type other
            // than Card or Puzzle sends no event, leaving both nodes as they were.
            switch (viewModel.CollectionType)
            {
                case CollectionType.Card:
                    Collection_type_Card();
                    Collection_type_friend_Card();
                    break;
                case CollectionType.Puzzle:
                    Collection_type_Puzzle();
                    Collection_type_friend_Puzzle();
                    break;
            }
        }

        private void SetAsOpen(FriendAchievementViewModel viewModel)
        {
            AsCommon(viewModel);
            AsOpenCommon(viewModel);
        }

        private void SetAsClose(FriendAchievementViewModel viewModel)
        {
            AsCommon(viewModel);
            AsCloseCommon();
        }

        /// <summary>
        /// Own and friend icons are set independently, so a row can show the player's icon dark and
        /// the friend's as win.
        /// </summary>
        private void AsCommon(FriendAchievementViewModel viewModel)
        {
            // The city label takes the shared model's Name.
            _text_city.SetText(viewModel.Name);

            if (viewModel.IsCollected)
            {
                Achievement_icon_Win();
            }
            else
            {
                Achievement_icon_Dark();
            }

            if (viewModel.IsCollectedByFriend)
            {
                Achievement_icon_friend_Win();
            }
            else
            {
                Achievement_icon_friend_Dark();
            }
        }

        private void AsOpenCommon(FriendAchievementViewModel viewModel)
        {
            Subtitle_Show();
            // A locked achievement shows the word Locked instead of its description.
            _text_subtitle.SetText(viewModel.IsLocked ? "Locked" : viewModel.Description);

            if (viewModel.IsCollected)
            {
                Text_date_Show();
                // Invariant culture with the "d" pattern gives a month/day/year short date
                // regardless of device locale.
                _text_date_text_date.SetText(viewModel.CollectedDate.ToString("d", CultureInfo.InvariantCulture));
            }
            else
            {
                Text_date_Hide();
            }

            if (viewModel.IsCollectedByFriend)
            {
                Text_date_friend_Show();
                // The friend's date uses the same invariant short-date format as the player's.
                _text_date_friend_text_date.SetText(viewModel.CollectedDateByFriend.ToString("d", CultureInfo.InvariantCulture));
            }
            else
            {
                Text_date_friend_Hide();
            }
        }

        /// <summary>
        /// Hides the subtitle and both dates, so a closed row keeps none of the open-row content
        /// from an earlier SetData.
        /// </summary>
        private void AsCloseCommon()
        {
            Subtitle_Hide();
            Text_date_Hide();
            Text_date_friend_Hide();
        }

        /// <summary>
        /// Each helper sends one named event to one node's state machine, and the event string must
        /// match a state defined in the template. Each _Async twin sends the same event through
        /// SendEventAsync and returns its task.
        /// </summary>
        private void Bg_BgBlue()
        {
            _bg.StateMachine.SendEvent("bg_blue");
        }

        private System.Threading.Tasks.Task Bg_BgBlue_Async()
        {
            return this.SendEventAsync(_bg, "bg_blue");
        }

        private void Bg_BgLightblue()
        {
            _bg.StateMachine.SendEvent("bg_lightblue");
        }

        private System.Threading.Tasks.Task Bg_BgLightblue_Async()
        {
            return this.SendEventAsync(_bg, "bg_lightblue");
        }

        private void Bg_BgBlueAlpha()
        {
            _bg.StateMachine.SendEvent("bg_blue_alpha");
        }

        private System.Threading.Tasks.Task Bg_BgBlueAlpha_Async()
        {
            return this.SendEventAsync(_bg, "bg_blue_alpha");
        }

        private void Bg_BgLightblueAlpha()
        {
            _bg.StateMachine.SendEvent("bg_lightblue_alpha");
        }

        private System.Threading.Tasks.Task Bg_BgLightblueAlpha_Async()
        {
            return this.SendEventAsync(_bg, "bg_lightblue_alpha");
        }

        /// <summary>
        /// Yellow small is the background chosen only for open rows.
        /// </summary>
        private void Bg_BgYellowSmall()
        {
            _bg.StateMachine.SendEvent("bg_yellow_small");
        }

        private System.Threading.Tasks.Task Bg_BgYellowSmall_Async()
        {
            return this.SendEventAsync(_bg, "bg_yellow_small");
        }

        /// <summary>
        /// size1 is the closed layout and size3 the open one, matching SetItemSize.
        /// </summary>
        private void Size_cont_Size1()
        {
            _size_cont.StateMachine.SendEvent("size1");
        }

        private System.Threading.Tasks.Task Size_cont_Size1_Async()
        {
            return this.SendEventAsync(_size_cont, "size1");
        }

        private void Size_cont_Size3()
        {
            _size_cont.StateMachine.SendEvent("size3");
        }

        private System.Threading.Tasks.Task Size_cont_Size3_Async()
        {
            return this.SendEventAsync(_size_cont, "size3");
        }

        private void Size1_Up()
        {
            _size1.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Size1_Up_Async()
        {
            return this.SendEventAsync(_size1, "up");
        }

        private void Size3_Up()
        {
            _size3.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Size3_Up_Async()
        {
            return this.SendEventAsync(_size3, "up");
        }

        /// <summary>
        /// This is the friend-side collection type node; its events mirror those of
        /// _collection_type further below.
        /// </summary>
        private void Collection_type_friend_Card()
        {
            _collection_type_friend.StateMachine.SendEvent("card");
        }

        private System.Threading.Tasks.Task Collection_type_friend_Card_Async()
        {
            return this.SendEventAsync(_collection_type_friend, "card");
        }

        private void Collection_type_friend_Puzzle()
        {
            _collection_type_friend.StateMachine.SendEvent("puzzle");
        }

        private System.Threading.Tasks.Task Collection_type_friend_Puzzle_Async()
        {
            return this.SendEventAsync(_collection_type_friend, "puzzle");
        }

        private void Achievement_icon_friend_Dark()
        {
            _achievement_icon_friend.StateMachine.SendEvent("dark");
        }

        private System.Threading.Tasks.Task Achievement_icon_friend_Dark_Async()
        {
            return this.SendEventAsync(_achievement_icon_friend, "dark");
        }

        private void Achievement_icon_friend_Win()
        {
            _achievement_icon_friend.StateMachine.SendEvent("win");
        }

        private System.Threading.Tasks.Task Achievement_icon_friend_Win_Async()
        {
            return this.SendEventAsync(_achievement_icon_friend, "win");
        }

        /// <summary>
        /// "hide" is a third icon state besides dark and win.
        /// </summary>
        private void Achievement_icon_friend_Hide()
        {
            _achievement_icon_friend.StateMachine.SendEvent("hide");
        }

        private System.Threading.Tasks.Task Achievement_icon_friend_Hide_Async()
        {
            return this.SendEventAsync(_achievement_icon_friend, "hide");
        }

        private void Collection_type_Card()
        {
            _collection_type.StateMachine.SendEvent("card");
        }

        private System.Threading.Tasks.Task Collection_type_Card_Async()
        {
            return this.SendEventAsync(_collection_type, "card");
        }

        private void Collection_type_Puzzle()
        {
            _collection_type.StateMachine.SendEvent("puzzle");
        }

        private System.Threading.Tasks.Task Collection_type_Puzzle_Async()
        {
            return this.SendEventAsync(_collection_type, "puzzle");
        }

        /// <summary>
        /// Own icon: AsCommon sends dark when the player has not collected the achievement and win
        /// when they have.
        /// </summary>
        private void Achievement_icon_Dark()
        {
            _achievement_icon.StateMachine.SendEvent("dark");
        }

        private System.Threading.Tasks.Task Achievement_icon_Dark_Async()
        {
            return this.SendEventAsync(_achievement_icon, "dark");
        }

        private void Achievement_icon_Win()
        {
            _achievement_icon.StateMachine.SendEvent("win");
        }

        private System.Threading.Tasks.Task Achievement_icon_Win_Async()
        {
            return this.SendEventAsync(_achievement_icon, "win");
        }

        private void Achievement_icon_Hide()
        {
            _achievement_icon.StateMachine.SendEvent("hide");
        }

        private System.Threading.Tasks.Task Achievement_icon_Hide_Async()
        {
            return this.SendEventAsync(_achievement_icon, "hide");
        }

        /// <summary>
        /// Date and subtitle nodes use show/hide events; their text children are set separately
        /// through the text fields.
        /// </summary>
        private void Text_date_Hide()
        {
            _text_date.StateMachine.SendEvent("hide");
        }

        private System.Threading.Tasks.Task Text_date_Hide_Async()
        {
            return this.SendEventAsync(_text_date, "hide");
        }

        private void Text_date_Show()
        {
            _text_date.StateMachine.SendEvent("show");
        }

        private System.Threading.Tasks.Task Text_date_Show_Async()
        {
            return this.SendEventAsync(_text_date, "show");
        }

        private void Text_date_friend_Hide()
        {
            _text_date_friend.StateMachine.SendEvent("hide");
        }

        private System.Threading.Tasks.Task Text_date_friend_Hide_Async()
        {
            return this.SendEventAsync(_text_date_friend, "hide");
        }

        private void Text_date_friend_Show()
        {
            _text_date_friend.StateMachine.SendEvent("show");
        }

        private System.Threading.Tasks.Task Text_date_friend_Show_Async()
        {
            return this.SendEventAsync(_text_date_friend, "show");
        }

        private void Subtitle_Hide()
        {
            _subtitle.StateMachine.SendEvent("hide");
        }

        private System.Threading.Tasks.Task Subtitle_Hide_Async()
        {
            return this.SendEventAsync(_subtitle, "hide");
        }

        private void Subtitle_Show()
        {
            _subtitle.StateMachine.SendEvent("show");
        }

        private System.Threading.Tasks.Task Subtitle_Show_Async()
        {
            return this.SendEventAsync(_subtitle, "show");
        }

        /// <summary>
        /// Resolves every node field by id before base initialization. The size buttons, icons and
        /// text children are searched inside their parent nodes rather than from the root.
        /// </summary>
        protected override void InitializeComponents()
        {
            _bg = _rootNode.FindById<ControlNode>("bg");
            _size_cont = _rootNode.FindById<ControlNode>("size_cont");
            _collection_type_friend = _rootNode.FindById<ControlNode>("collection_type_friend");
            _collection_type = _rootNode.FindById<ControlNode>("collection_type");
            _text_date = _rootNode.FindById<ControlNode>("text_date");
            _text_date_friend = _rootNode.FindById<ControlNode>("text_date_friend");
            // The city label is a TTF text node, while the subtitle and dates use multiline bitmap
            // text nodes.
            _text_city = _rootNode.FindById<TtfTextNode>("text_city");
            _subtitle = _rootNode.FindById<ControlNode>("subtitle");
            // Both size buttons live under size_cont, whose state machine switches between them.
            _size1 = _size_cont.FindById<ButtonNode>("size1");
            _size3 = _size_cont.FindById<ButtonNode>("size3");
            _achievement_icon_friend = _collection_type_friend.FindById<ControlNode>("achievement_icon_friend");
            _achievement_icon = _collection_type.FindById<ControlNode>("achievement_icon");
            _text_subtitle = _subtitle.FindById<MultilineBitmapTextNode>("text_subtitle");
            // Both date text nodes have the id "text_date"; searching under _text_date and
            // _text_date_friend respectively keeps them apart.
            _text_date_text_date = _text_date.FindById<MultilineBitmapTextNode>("text_date");
            _text_date_friend_text_date = _text_date_friend.FindById<MultilineBitmapTextNode>("text_date");
            base.InitializeComponents();
        }
    }
}
