/*
 * Places a top-panel badge over the room. The badge view goes into the layout's over-room
 * placeholder, and a matching amount of space is reserved in the rank view's top layout. Removal
 * runs in reverse: the space is released first, then the view is detached with Release mode.
 * Either step throws `AppException` if the rank view refuses.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using Core;
using Monosyne.Components;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout
{
    class OverRoomTopRankAddingItemStrategy : ITopRankAddingItemStrategy
    {
        private readonly IBingoRoomLayoutView _layout;

        public OverRoomTopRankAddingItemStrategy(IBingoRoomLayoutView layout)
        {
            _layout = layout;
        }
        
        public void AddItemToLayout(RankPanelItemModel itemModel)
        {
            // The view is attached before space is requested, so its bounds are in place when the
            // reservation is made.
            _layout.OverRoomPlaceholder.AddChild(itemModel.View);
            
            if (!_layout.GetView<IRankView>().TryAllocationSpaceToTopLayoutItem(itemModel))
            {
                throw new AppException($"Can't add badge [{itemModel.View.GetType().Name}] to top layout.");
            }
        }

        public void RemoveItemFromLayout(RankPanelItemModel itemModel)
        {
            if (!_layout.GetView<IRankView>().TryRemoveSpaceFromTopLayout(itemModel))
            {
                throw new AppException($"Can't remove badge [{itemModel.View.GetType().Name}] from top layout.");
            }

            // Release mode is used here, rather than the Dispose mode the top panel uses for its
            // wrapper nodes.
            _layout.OverRoomPlaceholder.RemoveChild(itemModel.View, ComponentRemoveMode.Release);
        }
    }
}
