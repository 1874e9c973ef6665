/*
 * Trade offer: the ingredients to trade, the reward options, and flags for the tooltip and the
 * popups.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefTradeOfferDto
    {
        public ChefTradeOfferIngredientDto[] ingredients;
        /// <summary>
        /// Jagged array in which each inner array is the full reward set of one option.
        /// </summary>
        public RewardDto[][] options;
        public bool shouldShowTooltip;
        public bool shouldShowPopup;
        public bool shouldShowExitConfirmationPopup;
    }

    internal class ChefTradeOfferIngredientDto
    {
        public int ingredientId;
        public int amount;
    }
}
