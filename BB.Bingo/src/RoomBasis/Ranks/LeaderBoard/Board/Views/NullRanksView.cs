/*
 * Implements IRankView with members that do nothing or return empty results. Lists come back
 * empty, node properties return null and the height is 0. Try-add methods report false, try-remove
 * methods report true, and every task is already complete. Controllers can therefore subscribe,
 * unsubscribe and toggle buttons on it without null checks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Features.City.Models;
using BB.Features.User.Avatar.Views;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board.Views
{
    internal class NullRanksView : NullContentViewBase, IRankView
    {
        /// <summary>
        /// A new empty list is created on each read, so each caller gets its own list.
        /// </summary>
        public IReadOnlyList<IRankItemView> TopPlaceItems => new List<IRankItemView>();
        public ContainerNode UserListPlaceholder => null;
        public ITopLayoutPresenter TopLayoutPresenter => null;
        public int TopListLayoutBoundsHeight => 0;
        public ContainerNode UnderRankPlaceholder => null;
        public void SetTopItemsViews(IReadOnlyList<IRankItemView> items){}
        public void ResetTopPlaces(IReadOnlyList<RankRewardsModel> ranksRewards, bool withBffProgress){}
        public void FillTopPlace(RankUser user, IUserAvatarView userAvatarView, ContainerNode flagView, bool animated = true){}
        public bool TryAddToTopLayotuItem(RankPanelItemModel itemModel) => false;
        public bool TryAllocationSpaceToTopLayoutItem(RankPanelItemModel itemModel) => false;
        public bool TryRemoveItemFromTopLayout(RankPanelItemModel itemModel) => true;
        public bool TryRemoveSpaceFromTopLayout(RankPanelItemModel itemModel) => true;
        public IReadOnlyList<IRankItemView> GetTopLayoutItems() => Array.Empty<IRankItemView>();
        public Task HideRankTopPlacesAsync() => Task.CompletedTask;
        public Task ShowRankTopPlacesAsync() => Task.CompletedTask; 
        public Task HideRankTopPlacesInTurnAsync(CancellationToken stopToken) => Task.CompletedTask;
        public Task ShowRankTopPlacesInTurnAsync(CancellationToken stopToken) => Task.CompletedTask;
        public void DisableTopRankButtons(){}
        public void EnableTopRankButtons(){}

        /// <summary>
        /// Starts with an empty handler, so the event is never null and can be raised without a
        /// check; unsubscribing a controller's handler leaves that empty handler in place.
        /// </summary>
        public event Action TopPlaceButtonClicked = () => { };
    }
}
