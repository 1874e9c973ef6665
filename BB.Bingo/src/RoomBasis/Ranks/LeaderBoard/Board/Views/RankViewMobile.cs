/*
 * Mobile leaderboard panel bound to the mobile user list scene resource. It looks up the
 * under-rank container and the top list layout and builds the top layout presenter over that
 * layout with the injected sorting and removable-items strategies. There is no expanded user list
 * placeholder, so UserListPlaceholder is null.
 */
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board.Views
{
    
    [SceneResource("builtin/bingo/user_list", "user_list_mobile.object")]
    internal class RankViewMobile : RankViewBase
    {
        private ControlNode _user_list_under_container;
        private ControlNode _user_list_container;
        private LinearLayoutGroupNode _user_list_layout;

        protected override AbstractLayoutGroupNode TopListLayoutNode => _user_list_layout;
        public override ITopLayoutPresenter TopLayoutPresenter { get; }
        /// <summary>
        /// Callers must handle null, because the mobile layout has no expanded list placeholder.
        /// </summary>
        public override ContainerNode UserListPlaceholder => null;
        public override ContainerNode UnderRankPlaceholder => _user_list_under_container;

        public RankViewMobile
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

        protected override void InitializeComponents()
        {
            _user_list_under_container = _rootNode.FindById<ControlNode>("user_list_under_container");
            _user_list_container = _rootNode.FindById<ControlNode>("user_list_container");
            _user_list_layout = _user_list_container.FindById<LinearLayoutGroupNode>("user_list_layout");
            
            base.InitializeComponents();
        }
    }
}
