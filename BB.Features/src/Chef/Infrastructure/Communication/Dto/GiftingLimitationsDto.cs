/*
 * Ingredient send and request amounts for gifting, with tooltip settings and tooltip data strings.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class GiftingLimitationsDto
    {
        public int ingredientSendAmount;
        public int ingredientRequestAmount;
        public bool autoShowTooltip;
        public string[] tooltipData;
    }
}
