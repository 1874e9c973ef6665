/*
 * A tier popup yielding bool that also extends ICancallable and ICollectionItemsTableView, so it
 * takes the tier, slider and items calls too. It adds write-only texts and share visibility, two
 * reward sizes and a linear rewards table.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Rewards.Views.RewardsTable;
using Monosyne;

namespace BB.Features.Inventory.Popups.Tiers.Views
{
    public interface ICityTierPopup : IContentViewWithResult<bool>, ICancallable, ICollectionItemsTableView
    {
        Size RewardsPlaceholderSize { get; }
        Size RewardSize { get; }
        string SubHeaderText { set; }
        string HeaderText { set; }
        string ButtonText { set; }
        bool IsShareButtonVisible { set; }

        void SetRewardsView(ILinearRewardsTableView rewardsView);
        void ShowRewardsLabel();
    }
}
