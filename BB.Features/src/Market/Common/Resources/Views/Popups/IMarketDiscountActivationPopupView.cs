/*
 * Popup announcing a discount activation, set up from promotion options. It yields a Unit result
 * and is ICancallable.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Rewards;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Market.Common.Resources.Views.Popups
{
    internal interface IMarketDiscountActivationPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        void Setup(MarketPromotionOptionsModel marketPromotionOptionsModel);
    }
}
