/*
 * Immutable market-wide discount: a type plus required timing and percentage data, built by the
 * market converter.
 */
using JetBrains.Annotations;

namespace BB.Features.SaveUpGame.Market.Models.Discounts
{
    internal class SaveUpMarketDiscountModel
    {
        public readonly SaveUpMarketDiscountType Type;
        [NotNull] public readonly SaveUpDiscountDataModel Data;

        public SaveUpMarketDiscountModel(SaveUpMarketDiscountType type, [NotNull] SaveUpDiscountDataModel data)
        {
            Type = type;
            Data = data;
        }
    }
}
