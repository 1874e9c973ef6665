/*
 * Shared leaderboard panel logic for the mobile and non-mobile layouts. Subclasses supply the
 * layout nodes and the top layout presenter. This class owns the top place item views:
 * SetTopItemsViews replaces them, disposing the old set, and their expand buttons raise
 * TopPlaceButtonClicked. Items are indexed by rank, filled with users or reset with rewards, and
 * shown or hidden either all at once or one by one in the presenter's layout order. The Try*
 * methods only forward to the presenter.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Features.City.Models;
using BB.Features.User.Avatar.Views;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board.Views
{
    internal abstract class RankViewBase : UiControl, IRankView
    {
        protected abstract AbstractLayoutGroupNode TopListLayoutNode { get; }
        public abstract ITopLayoutPresenter TopLayoutPresenter { get; }
        public IReadOnlyList<IRankItemView> TopPlaceItems { get; private set; }

        public abstract ContainerNode UserListPlaceholder { get; }
        public abstract ContainerNode UnderRankPlaceholder { get; }

        public int TopListLayoutBoundsHeight => TopListLayoutNode.BoundingRect.Height;

        /// <summary>
        /// Starts with an empty handler, so Invoke never meets a null delegate.
        /// </summary>
        public event Action TopPlaceButtonClicked = () => { };

        protected RankViewBase
        (
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        )
            : base(rootNode, contentManager)
        {
            // Stays empty until SetTopItemsViews runs, so the loops and Count checks below see
            // zero items rather than null.
            TopPlaceItems = Array.Empty<IRankItemView>();
        }

        /// <summary>
        /// Virtual so that a layout can add extra buttons that should also raise
        /// TopPlaceButtonClicked.
        /// </summary>
        protected virtual IEnumerable<AbstractButtonNode> GetRankItemsButtons()
        {
            return TopPlaceItems.Select(i => i.ShowExpandedListBtn);
        }

        public void SetTopItemsViews(IReadOnlyList<IRankItemView> items)
        {
            // Disposes the previous item views before storing the new list, so the caller hands
            // ownership of the items to this view.
            ClearTopPlaceItems();
            TopPlaceItems = items;
            
            TopPlaceItems.ForEach(i => i.SetDescriptionType(RankDescriptionType.Default));
            GetRankItemsButtons().ForEach(b => b.Clicked += OnExpandButtonClick);
        }

        public void ResetTopPlaces(IReadOnlyList<RankRewardsModel> ranksRewards, bool withBffProgress)
        {
            // Stops at the shorter list. With three items and two rewards, only the first two
            // places are reset and the third keeps its state.
            for (var i = 0; i < TopPlaceItems.Count && i < ranksRewards.Count; i++)
            {
                var view = TopPlaceItems[i];
                var item = ranksRewards[i];
                
                view.SetDescriptionType(RankDescriptionType.Set);
                view.Reset(item, withBffProgress);
            }
        }

        public void DisableTopRankButtons()
        {
            TopPlaceItems
                .Select(item => item.ShowExpandedListBtn)
                .ForEach(button => button.Disabled = true);
        }

        public void EnableTopRankButtons()
        {
            TopPlaceItems
                .Select(item => item.ShowExpandedListBtn)
                .ForEach(button => button.Disabled = false);
        }

        public void FillTopPlace(
            RankUser user,
            IUserAvatarView userAvatarView,
            ContainerNode flagView,
            bool animated = true
        )
        {
            // Rank is 1-based, so rank 1 fills TopPlaceItems[0]. A rank beyond the item count,
            // such as 4 with three items, is ignored.
            if (user.Rank > TopPlaceItems.Count)
            {
                return;
            }
            var placeItem = TopPlaceItems[user.Rank - 1];
            
            placeItem.Fill(user);
            // Animated fills get the description type that allows the get operation; other fills
            // get the plain Get type.
            var descriptionType = animated ? RankDescriptionType.GetOperationIsAllowed : RankDescriptionType.Get;
            placeItem.SetDescriptionType(descriptionType);

            placeItem.SetAvatarView(userAvatarView);
            placeItem.SetFlag(flagView);
        }

        public bool TryAddToTopLayotuItem(RankPanelItemModel itemModel)
        {
            return TopLayoutPresenter.TryAddItem(itemModel);
        }

        public bool TryAllocationSpaceToTopLayoutItem(RankPanelItemModel itemModel)
        {
            return TopLayoutPresenter.TrySpaceAllocationForItem(itemModel);
        }

        public bool TryRemoveItemFromTopLayout(RankPanelItemModel itemModel)
        {
            return TopLayoutPresenter.TryRemoveItem(itemModel);
        }

        public bool TryRemoveSpaceFromTopLayout(RankPanelItemModel itemModel)
        {
            return TopLayoutPresenter.TryRemoveSpace(itemModel);
        }

        public IReadOnlyList<IRankItemView> GetTopLayoutItems()
        {
            return TopPlaceItems;
        }

        /// <summary>
        /// Content visibility changes at once, and the returned task completes when the hide
        /// animation of every item has finished.
        /// </summary>
        public Task HideRankTopPlacesAsync()
        {
            TopPlaceItems.ForEach(item => item.Content.Visible = false);
            return Task.WhenAll(TopPlaceItems.Select(item => item.HideAsync()));
        }

        public Task ShowRankTopPlacesAsync()
        {
            TopPlaceItems.ForEach(item => item.Content.Visible = true);
            return Task.WhenAll(TopPlaceItems.Select(item => item.ShowAsync()));
        }

        /// <summary>
        /// Hides the presenter's top-place items from last to first, awaiting each animation. On
        /// cancellation the current item stays visible and later items are left untouched.
        /// </summary>
        public async Task HideRankTopPlacesInTurnAsync(CancellationToken stopToken)
        {
            var topPlaceItems = GetTopRankPlaceItems().Reverse();
            foreach (var item in topPlaceItems)
            {
                await item.HideAsync();
                if (stopToken.IsCancellationRequested)
                {
                    return;
                }
                item.SetVisible(false);
            }
        }

        /// <summary>
        /// Shows items from first to last, making each visible before its animation runs.
        /// Cancellation is checked only after an animation completes.
        /// </summary>
        public async Task ShowRankTopPlacesInTurnAsync(CancellationToken stopToken)
        {
            var topPlaceItems = GetTopRankPlaceItems();
            foreach (var item in topPlaceItems)
            {
                item.SetVisible(true);
                await item.ShowAsync();
                if (stopToken.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Takes the presenter's layout items in their layout order and keeps only those with
        /// top-place priority whose view is a rank item view, so the result can differ from
        /// TopPlaceItems.
        /// </summary>
        private IEnumerable<IRankItemView> GetTopRankPlaceItems()
        {
            return TopLayoutPresenter.LayoutItems
                .Where(i => i.Priority == TopRankPanelPriority.TopRankPlaceItem)
                .Select(i => i.View)
                .OfType<IRankItemView>();
        }

        private void ClearTopPlaceItems()
        {
            if (TopPlaceItems.Count > 0)
            {
                TopPlaceItems.ForEach(i => i.Dispose());
                TopPlaceItems = Array.Empty<IRankItemView>();
            }
        }


        private void OnExpandButtonClick()
        {
            TopPlaceButtonClicked.Invoke();
        }
    }
}
