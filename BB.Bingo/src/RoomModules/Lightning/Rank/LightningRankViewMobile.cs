/*
 * Mobile leaderboard view for the Lightning module. A single linear layout node,
 * "user_list_layout", is both the layout that the top-list presenter arranges and the base class's
 * top-list layout node. The view offers no user-list or under-rank placeholder, and both of those
 * return null.
 */
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Bingo.RoomModules.Lightning.Rank
{
    internal class LightningRankViewMobile : RankViewBase, ILightningRankView
    {
        public LightningRankViewMobile(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            ITopRankPanelSortingStrategy topRankPanelSortingStrategy,
            ITopLayoutRemovableItemsStrategy layoutRemovableItemsStrategy) : base(rootNode, contentManager)
        {
            var layout = rootNode.FindById<LinearLayoutGroupNode>("user_list_layout");

            // The presenter is given the sorting and removable-items strategies, so the order of
            // panels and which of them drop out are decided by those strategies, not by this view.
            TopLayoutPresenter = new TopLayoutPresenter(
                layout,
                topRankPanelSortingStrategy,
                layoutRemovableItemsStrategy);
            TopListLayoutNode = layout;
        }

        public override ITopLayoutPresenter TopLayoutPresenter { get; }
        public override ContainerNode UserListPlaceholder => null;
        public override ContainerNode UnderRankPlaceholder => null;
        protected override AbstractLayoutGroupNode TopListLayoutNode { get; }
    }
}
