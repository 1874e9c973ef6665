/*
 * Supplies the fixed resource paths of the BFF discount widget and tooltip scenes, which
 * CardDiscountViewsFactory loads.
 */
namespace BB.Bingo.RoomModules.CardDiscount.Common
{
    internal class CardDiscountPathResolver : ICardDiscountPathResolver
    {
        public string ResolveBffWidgetPath() => _discountWidgetPath;
        public string ResolveBffTooltipPath() => _discountTooltipPath;

        private readonly string _discountWidgetPath = "dynamic/features/card_discount/bff_widget/scene.object";
        private readonly string _discountTooltipPath = "dynamic/features/card_discount/bff_tooltip/scene.object";
    }
}
