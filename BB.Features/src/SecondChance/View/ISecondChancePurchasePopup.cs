/*
 * A featured popup for second-chance purchases with a bool result that shows an array of
 * collection items.
 */
using BB.Assets;
using BB.Features.FeaturedSystem.Views;
using BB.Features.SecondChance.Models;

namespace BB.Features.SecondChance.View
{
    internal interface ISecondChancePurchasePopup : IFeaturedPopup, IContentViewWithResult<bool>
    {
        void SetCollectionItems(SecondChanceCollectionItemInfo[] items);
    }
}
