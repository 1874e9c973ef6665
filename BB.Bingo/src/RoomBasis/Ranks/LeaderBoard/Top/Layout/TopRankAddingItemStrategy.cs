/*
 * Puts a badge straight into the rank view's top layout and takes it out again, with no
 * placeholder of its own. Either operation throws `AppException` naming the view type when the
 * rank view reports failure, so callers never see a silent miss.
 */
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using Core;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout
{
    class TopRankAddingItemStrategy : ITopRankAddingItemStrategy
    {
        private readonly IBingoRoomLayoutView _layout;

        public TopRankAddingItemStrategy(IBingoRoomLayoutView layout)
        {
            _layout = layout;
        }

        public void AddItemToLayout(RankPanelItemModel itemModel)
        {
            if (!_layout.GetView<IRankView>().TryAddToTopLayotuItem(itemModel))
            {
                throw new AppException($"Can't add badge [{itemModel.View.GetType().Name}] to top layout.");
            }
        }

        public void RemoveItemFromLayout(RankPanelItemModel itemModel)
        {
            if (!_layout.GetView<IRankView>().TryRemoveItemFromTopLayout(itemModel))
            {
                throw new AppException($"Can't remove badge [{itemModel.View.GetType().Name}] from top layout.");
            }
        }
    }
}
