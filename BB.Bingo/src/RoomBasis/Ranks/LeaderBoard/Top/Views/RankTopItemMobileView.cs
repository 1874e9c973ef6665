/*
 * Mobile view for a top-list leaderboard entry, built from the bound scene object. It finds its
 * nodes by id, then drives the user control through its state machine with string events such as
 * "default", "set_anim" and "hide". The synchronous and Task-returning variants differ only in
 * using `SendEventAsync`. Rank text, frame size and placeholders come from these nodes.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Utils;
using BB.Bingo.RoomBasis.Ranks.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;
using BB.Bingo.Common.Exception;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Views
{
    /// <summary>
    /// Binds this view to the listed scene object; the ids looked up in `InitializeComponents` must
    /// exist in it.
    /// </summary>
    [SceneResource("builtin/bingo/user_list", "top_list_item_mobile.object")]
    class RankTopItemMobileView : RankItemViewBase, IRankTopItemMobileView
    {
        private ControlNode _user;
        private ButtonNode _list_button;
        private RenderStatesNode _user_photo_placeholder;
        private RenderStatesNode _user_frame_placeholder;
        private BitmapTextNode _user_place_suffix_text;
        private BitmapTextNode _user_place_text;
        private RenderStatesNode _flag_placeholder;

        public RankTopItemMobileView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Derived from the frame placeholder's bounds, so it follows the scene's layout.
        /// </summary>
        public override Size FrameSize => _user_frame_placeholder.BoundingRect.Size();

        public override AbstractButtonNode ShowExpandedListBtn => _list_button;
        
        public override ContainerNode FlagPlaceholder => _flag_placeholder;
        
        public override ContainerNode UserFramePlaceholder => _user_frame_placeholder;

        public override void Show() => User_Default();

        public override Task ShowAsync() => User_Default_Async();

        public override Task HideAsync() => User_Hide_Async();

        public override void SetVisible(bool visible)
        {
            Content.Visible = visible;
        }

        public override void SetRank(int rank)
        {
            _user_place_text.SetText(rank.ToString());
            // The suffix is set separately, so rank 3 shows "3" plus the suffix from
            // `GetNumberSuffix`.
            _user_place_suffix_text.SetText(rank.GetNumberSuffix());
        }

        /// <summary>
        /// Has no effect in this view.
        /// </summary>
        public override void SetMaxBffMode(int mode)
        {
        }

        /// <summary>
        /// Default, Level and Bff all show the same default state here; SetAnimated plays
        /// "set_anim". Any other value throws `BingoGameException`.
        /// </summary>
        public override void SetDescriptionType(RankDescriptionType type)
        {
            switch (type)
            {
                case RankDescriptionType.Default:
                case RankDescriptionType.Level:
                case RankDescriptionType.Bff:
                    User_Default();
                    break;
                case RankDescriptionType.SetAnimated:
                    User_SetAnim();
                    break;
                default:
                    throw new BingoGameException($"Invalid description type: {type}");
            }
        }

        private void User_Empty()
        {
            _user.StateMachine.SendEvent("empty");
        }

        private Task User_Empty_Async()
        {
            return SendEventAsync(_user, "empty");
        }

        private void User_Default()
        {
            _user.StateMachine.SendEvent("default");
        }

        private Task User_Default_Async()
        {
            return SendEventAsync(_user, "default");
        }

        private void User_SetAnim()
        {
            _user.StateMachine.SendEvent("set_anim");
        }

        private Task User_SetAnim_Async()
        {
            return SendEventAsync(_user, "set_anim");
        }

        private void User_Hide()
        {
            _user.StateMachine.SendEvent("hide");
        }

        private Task User_Hide_Async()
        {
            return SendEventAsync(_user, "hide");
        }

        private void User_Null()
        {
            _user.StateMachine.SendEvent("null");
        }

        private Task User_Null_Async()
        {
            return SendEventAsync(_user, "null");
        }

        private void List_button_Up()
        {
            _list_button.StateMachine.SendEvent("up");
        }

        private Task List_button_Up_Async()
        {
            return SendEventAsync(_list_button, "up");
        }

        /// <summary>
        /// The fields are assigned before the base call; the overridden properties return these
        /// fields and would be null until then.
        /// </summary>
        protected override void InitializeComponents()
        {
            _user = _rootNode.FindById<ControlNode>("user");
            _list_button = _rootNode.FindById<ButtonNode>("list_button");
            _user_photo_placeholder = _user.FindById<RenderStatesNode>("user_photo_placeholder");
            _user_frame_placeholder = _user.FindById<RenderStatesNode>("user_frame_placeholder");
            _user_place_suffix_text = _user.FindById<BitmapTextNode>("user_place_suffix_text");
            _user_place_text = _user.FindById<BitmapTextNode>("user_place_text");
            _flag_placeholder = _user.FindById<RenderStatesNode>("flag_placeholder");
            base.InitializeComponents();
        }
    }
}
