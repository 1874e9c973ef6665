/*
 * Turns the selected mode's card discount settings into a BundlesDiscountsInfo with one
 * BundleDiscount per bundle. The settings come from ICardDiscountInfoProvider's widget model,
 * picked by IBffModuleInfoProvider.SelectedModeIndex, so that model must be available when this
 * runs.
 */
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomModules.CardDiscount.Common.Models;

namespace BB.Bingo.RoomModules.CardDiscount.Common
{
    internal class CardDiscountBundlesDiscountProvider : IBundlesDiscountProvider
    {
        private readonly ICardDiscountInfoProvider _cardDiscountInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public CardDiscountBundlesDiscountProvider(
            ICardDiscountInfoProvider cardDiscountInfoProvider,
            IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _cardDiscountInfoProvider = cardDiscountInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }
        
        public BundlesDiscountsInfo GetBundlesDiscountsInfo(ModeModel mode)
        {
            var bundlesDiscountsInfo = new BundlesDiscountsInfo();
            var bundles = mode.Bundles;
            bundlesDiscountsInfo.BundleDiscounts = new BundleDiscount[bundles.Length];
            // The discount row is chosen by the selected mode index, not from the mode argument,
            // which only supplies Bundles and so fixes the result's length.
            var modeIndex = _bffModuleInfoProvider.SelectedModeIndex;
            var discountModel = _cardDiscountInfoProvider.BffWidgetModel.ModeBadgeSettingsModels[modeIndex];
            
            for (var i = 0; i < bundles.Length; i++)
            {
                // Bundles are paired with discount models by position, so the mode's
                // BundleDiscountModels must be at least as long as Bundles. Example: IsFree false
                // with Discount 20 gives isSale true; IsFree true gives a free round with isSale
                // false; Discount 0 and not free gives neither.
                var bundleDiscountModel = discountModel.BundleDiscountModels[i];
                 
                // Important to check for discount any payment distribution bundle could have a discount (neither IsSale nor IsFreeRound).
                bundlesDiscountsInfo.BundleDiscounts[i] = new CardDiscountBundleDiscountModel(
                    !bundleDiscountModel.IsFree && bundleDiscountModel.Discount != 0,
                    bundleDiscountModel.IsFree,
                    bundleDiscountModel.Discount,
                    bundleDiscountModel.BundleDiscountContext);
            }

            return bundlesDiscountsInfo;
        }
    }
}
