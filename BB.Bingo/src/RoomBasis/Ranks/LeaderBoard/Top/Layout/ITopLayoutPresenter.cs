/*
 * Top layout whose nodes and rank panel items are read-only lists. Items and their space are added
 * or removed through bool-returning Try methods, and OnItemsRemoved reports the removed items as a
 * read-only list.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout
{
    public interface ITopLayoutPresenter
    {
        event Action<IReadOnlyList<RankPanelItemModel>> OnItemsRemoved;

        IReadOnlyList<AbstractNode> LayoutNodes { get; }

        IReadOnlyList<RankPanelItemModel> LayoutItems { get; }



        bool TryAddItem(RankPanelItemModel itemModel);

        bool TryRemoveItem(RankPanelItemModel itemModel);

        bool TryRemoveSpace(RankPanelItemModel itemModel);

        bool TrySpaceAllocationForItem(RankPanelItemModel itemModel);
    }
}
