/*
 * Top part of a rank board that holds the top place item views, a placeholder for the user list, a
 * placeholder under the ranks, and a top layout presenter. Its four RankPanelItemModel methods
 * mirror the add, space allocation and remove operations of ITopLayoutPresenter, and each returns
 * a bool. Top places can be reset from reward models, filled per user, shown or hidden, and have
 * their buttons enabled or disabled.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Features.City.Models;
using BB.Features.User.Avatar.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views
{
    public interface IRankView : IContentView, IDisposableOwner
    {
        event Action TopPlaceButtonClicked;

        IReadOnlyList<IRankItemView> TopPlaceItems { get; }

        ContainerNode UserListPlaceholder { get; }

        ITopLayoutPresenter TopLayoutPresenter { get; }

        int TopListLayoutBoundsHeight { get; }

        ContainerNode UnderRankPlaceholder { get; }

        void SetTopItemsViews(IReadOnlyList<IRankItemView> items);

        void ResetTopPlaces(IReadOnlyList<RankRewardsModel> ranksRewards, bool withBffProgress);

        /// <summary>
        /// The animated parameter defaults to true, so a caller that wants an instant fill must
        /// pass false.
        /// </summary>
        void FillTopPlace(RankUser user, IUserAvatarView userAvatarView, ContainerNode flagView, bool animated = true);

        bool TryAddToTopLayotuItem(RankPanelItemModel itemModel);

        bool TryAllocationSpaceToTopLayoutItem(RankPanelItemModel itemModel);

        bool TryRemoveItemFromTopLayout(RankPanelItemModel itemModel);

        bool TryRemoveSpaceFromTopLayout(RankPanelItemModel itemModel);

        IReadOnlyList<IRankItemView> GetTopLayoutItems();

        Task HideRankTopPlacesAsync();

        Task ShowRankTopPlacesAsync();

        /// <summary>
        /// These in-turn variants take a stop token, unlike the plain show and hide pair above.
        /// </summary>
        Task HideRankTopPlacesInTurnAsync(CancellationToken stopToken);

        Task ShowRankTopPlacesInTurnAsync(CancellationToken stopToken);

        void DisableTopRankButtons();

        void EnableTopRankButtons();
    }
}
