/*
 * Adapts rank users to table cells. Every row uses RankScrollItemView, created by the injected
 * factory, and is filled with a rank item view taken from the provider.
 */
using System;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList
{
    internal class RankItemBinding : DataViewBinding
    {
        private readonly Func<RankScrollItemView> _scrollFactory;
        private readonly IRankItemViewProvider _itemViewProvider;

        public RankItemBinding(
            Func<RankScrollItemView> scrollFactory,
            IRankItemViewProvider itemViewProvider)
        {
            _scrollFactory = scrollFactory;
            _itemViewProvider = itemViewProvider;
        }

        protected override Type DataTypeToItemType(Type type, Index index) => typeof(RankScrollItemView);

        protected override IScrollItem CreateItemByType(Type type) => _scrollFactory();

        /// <summary>
        /// The data must be a RankUser, otherwise the cast throws. An existing view from
        /// TryGetForTable is reused, and if there is none, GetRankItemForTable supplies one. The
        /// role passes through unchanged, so role 22 reaches the cell and switches on the animated
        /// description.
        /// </summary>
        protected override void SetDataInternal(IScrollItem so, Index index, object data, int role)
        {
            if (so is RankScrollItemView view)
            {
                var user = (RankUser) data;
                if (!_itemViewProvider.TryGetForTable(user, out var itemView))
                {
                    itemView = _itemViewProvider.GetRankItemForTable(user);
                }

                view.SetViewData(itemView, role);
            }
        }
    }
}
