/*
 * Gifting limits for the user's tier: the ingredient send and request amounts, plus the auto-show
 * flag, shown flag and two texts for a related tooltip.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class GiftingLimitationsModel
    {
        public readonly int IngredientSendAmount;
        public readonly int IngredientRequestAmount;
        public readonly bool AutoShowTooltip;
        /// <summary>
        /// The only mutable member: it starts from the constructor value and can be set later to
        /// record that the tooltip was shown, while AutoShowTooltip stays fixed.
        /// </summary>
        public bool TooltipShowed { get; set; }
        public readonly string TooltipSendIngredientsBenefitText;
        public readonly string TooltipReceiveIngredientsBenefitText;
        
        public GiftingLimitationsModel(int ingredientSendAmount, int ingredientRequestAmount, bool autoShowTooltip,
            string tooltipSendIngredientsBenefitText, string tooltipReceiveIngredientsBenefitText, bool tooltipShowed)
        {
            IngredientSendAmount = ingredientSendAmount;
            IngredientRequestAmount = ingredientRequestAmount;
            AutoShowTooltip = autoShowTooltip;
            TooltipSendIngredientsBenefitText = tooltipSendIngredientsBenefitText;
            TooltipReceiveIngredientsBenefitText = tooltipReceiveIngredientsBenefitText;
            TooltipShowed = tooltipShowed;
        }
    }
}
