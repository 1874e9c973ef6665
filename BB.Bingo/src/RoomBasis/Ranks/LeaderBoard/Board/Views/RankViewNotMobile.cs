/*
 * Non-mobile leaderboard panel bound to the non-mobile user list scene. Besides the layout pieces
 * the mobile view uses, it finds an expand placeholder, exposed as UserListPlaceholder, and a list
 * button. GetRankItemsButtons appends that button after the top place buttons, so it raises
 * TopPlaceButtonClicked as well. Two private helpers send the "up" event to the button's state
 * machine, one directly and one through SendEventAsync.
 */
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board.Views
{
    [SceneResource("builtin/bingo/user_list", "user_list_notmobile.object")]
    internal class RankViewNotMobile : RankViewBase
    {
        private ControlNode _user_list_under_container;
        private ControlNode _user_list_expand_placeholder;
        private ControlNode _user_list_container;
        private ButtonNode _list_button;
        private LinearLayoutGroupNode _user_list_layout;

        protected override AbstractLayoutGroupNode TopListLayoutNode => _user_list_layout;
        public override ITopLayoutPresenter TopLayoutPresenter { get; }
        public override ContainerNode UserListPlaceholder => _user_list_expand_placeholder;
        public override ContainerNode UnderRankPlaceholder => _user_list_under_container;

        public RankViewNotMobile
        (
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            ITopRankPanelSortingStrategy topRankPanelSortingStrategy,
            ITopLayoutRemovableItemsStrategy layoutRemovableItemsStrategy
        )
            : base(rootNode, contentManager)
        {
            // Assumes InitializeComponents has already set _user_list_layout, which holds only if
            // the base constructor calls it.
            TopLayoutPresenter = new TopLayoutPresenter(_user_list_layout, topRankPanelSortingStrategy, layoutRemovableItemsStrategy);
        }

        protected override IEnumerable<AbstractButtonNode> GetRankItemsButtons()
        {
            foreach (var button in base.GetRankItemsButtons())
            {
                yield return button;
            }
            
            // Yielded after every item button from the base. SetTopItemsViews subscribes it along
            // with them, but DisableTopRankButtons reads the item buttons directly and leaves this
            // one enabled.
            yield return _list_button;
        }

        /// <summary>
        /// Sends the event directly and returns without awaiting anything.
        /// </summary>
        private void List_button_Up()
        {
            _list_button.StateMachine.SendEvent("up");
        }

        private Task List_button_Up_Async()
        {
            return SendEventAsync(_list_button, "up");
        }

        protected override void InitializeComponents()
        {
            _user_list_under_container = _rootNode.FindById<ControlNode>("user_list_under_container");
            _user_list_expand_placeholder = _rootNode.FindById<ControlNode>("user_list_expand_placeholder");
            _user_list_container = _rootNode.FindById<ControlNode>("user_list_container");
            // The list button and the layout are looked up under the list container rather than
            // the root.
            _list_button = _user_list_container.FindById<ButtonNode>("list_button");
            _user_list_layout = _user_list_container.FindById<LinearLayoutGroupNode>("user_list_layout");
            
            base.InitializeComponents();
        }
    }
}
