/*
 * Creates every market view asynchronously from a feature name and a theme name. Each result comes
 * wrapped in IOperationResult, and each call takes a cancellation token. The market and offer
 * views are built from their models. The popups also take an IViewContext. The two locked-offer
 * tooltips need only the names.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Market.Common.Models;
using BB.Features.Market.Common.Resources.Views;
using BB.Features.Market.Common.Resources.Views.Popups;
using BB.Features.Market.Common.Resources.Views.Tooltips;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.Market.Common.Resources
{
    internal interface IMarketViewFactory
    {
        Task<IOperationResult<IMarketView>> CreateMarketViewAsync(string featureName, string themeName,
            MarketModel market, CancellationToken token);
        
        Task<IOperationResult<IMarketOfferView>> CreateMarketOfferViewAsync(string featureName, string themeName,
            MarketOfferModel offer, CancellationToken token);

        /// <summary>
        /// The purchase-complete popup receives the rewards it shows as an array of RewardModel.
        /// </summary>
        Task<IOperationResult<IMarketPurchaseCompletePopupView>> CreateMarketPurchaseCompletePopupViewAsync(
            string featureName, string themeName, RewardModel[] rewardModels, IViewContext viewContext,
            CancellationToken token);
        
        /// <summary>
        /// The plain discount popup is set up from the whole MarketPromotionOptionsModel.
        /// </summary>
        Task<IOperationResult<IMarketDiscountActivationPopupView>> CreateDiscountActivationPopupViewAsync(
            string featureName, string themeName, MarketPromotionOptionsModel promotionOptionsModel, IViewContext viewContext,
            CancellationToken token);

        /// <summary>
        /// The take-or-leave activation popup is given only an int percentage, unlike the plain
        /// discount popup.
        /// </summary>
        Task<IOperationResult<IMarketTakeOrLeaveDiscountActivationPopupView>> CreateTakeOrLeaveDiscountActivationPopupViewAsync(
            string featureName, string themeName, int percentage, IViewContext viewContext,
            CancellationToken token);

        /// <summary>
        /// Returns the close take-or-leave popup view, whose asset the path resolver also names as
        /// the close take-or-leave discount popup.
        /// </summary>
        Task<IOperationResult<IMarketCloseTakeOrLeaveDiscountPopupView>> CreateTakeOrLeaveDiscountLoseConfirmationPopupViewAsync(
            string featureName, string themeName, IViewContext viewContext,
            CancellationToken token);
        
        Task<IOperationResult<IMarketUpdatedPopupView>> CreateMarketUpdatedPopupViewAsync(
            string featureName, string themeName, IViewContext viewContext,
            CancellationToken token);
        
        /// <summary>
        /// The two tooltip methods take no model or view context, only the feature and theme names
        /// and the token.
        /// </summary>
        Task<IOperationResult<IMarketPrePurchaseLockedTooltip>> CreateMarketPrePurchaseLockedTooltipViewAsync(
            string featureName, string themeName,
            CancellationToken token);
        
        Task<IOperationResult<IMarketReplacingOfferLockedTooltip>> CreateMarketReplacingOfferLockedTooltipViewAsync(
            string featureName, string themeName,
            CancellationToken token);
    }
}
