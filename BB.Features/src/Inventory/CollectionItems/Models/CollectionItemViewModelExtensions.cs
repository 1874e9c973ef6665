/*
 * Derives gifting and requesting rules from a view model's gift type, amount, rarity and tier
 * completion flags, without changing the model.
 */
using BB.Features.Models.Collections;

namespace BB.Features.Inventory.CollectionItems.Models
{
    public static class CollectionItemViewModelExtensions
    {
        private const int MinDynamicTrade = 2;

        public static bool IsHardToGet(this CollectionItemViewModel viewModel)
        {
            return viewModel.ItemGiftType == CollectionGiftType.NeverGiftable;
        }

        public static bool CanGift(this CollectionItemViewModel viewModel)
        {
            var giftType = viewModel.ItemGiftType;
            var amount = viewModel.ItemAmount;
            
            // Because && binds tighter than ||, AlwaysGiftable passes at any amount, while
            // DynamicGift needs an amount of at least 1.
            var isGiftable =
                giftType == CollectionGiftType.AlwaysGiftable || giftType == CollectionGiftType.DynamicGift && amount > 0;

            // Don't allow to gift the last of rare item
            if (isGiftable &&
                giftType == CollectionGiftType.DynamicGift &&
                viewModel.IsRare &&
                amount < MinDynamicTrade &&
                !viewModel.IsAllTierCollectionItemsCompleted)
            {
                // With DynamicGift, IsRare and an incomplete tier, an amount of 1 becomes false.
                // An amount of 2 stays true, since 2 is not below MinDynamicTrade.
                isGiftable = false;
            }

            return isGiftable;
        }

        /// <summary>
        /// Only DynamicGift with a positive amount gives a nonzero limit; every other gift type
        /// yields 0. For example, a rare item with amount 3 and an incomplete tier gives 3 - 1 = 2,
        /// and with amount 1 it gives 0.
        /// </summary>
        public static long GetCollectionGiftLimit(this CollectionItemViewModel viewModel)
        {
            long giftLimit = 0;
            var giftType = viewModel.ItemGiftType;
            var amount = viewModel.ItemAmount;
            
            if (giftType == CollectionGiftType.DynamicGift && amount > 0)
            {
                giftLimit = amount;

                if (viewModel.IsRare && !viewModel.IsAllTierCollectionItemsCompleted)
                {
                    // Except last rare
                    giftLimit--;
                }
            }

            return giftLimit;
        }

        /// <summary>
        /// A request is possible only while the user holds none of the item (amount 0).
        /// </summary>
        public static bool CanRequest(this CollectionItemViewModel viewModel)
        {
            return viewModel.SupportsGiftRequests &&
                   viewModel.IsRequestable &&
                   viewModel.ItemGiftType != CollectionGiftType.NeverGiftable &&
                   viewModel.ItemAmount == 0;
        }
    }
}
