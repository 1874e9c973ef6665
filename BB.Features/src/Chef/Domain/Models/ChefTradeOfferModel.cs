/*
 * A trade offer: the ingredients and reward groups it lists, plus three one-shot UI prompts. A
 * prompt is shown only if the constructor requested it and its Set...Shown method has not yet been
 * called on this instance. The shown state lives only in this object, so a new instance starts
 * with every prompt unshown.
 */
using System.Linq;

namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTradeOfferModel
    {
        public readonly ChefTradeOfferIngredientModel[] Ingredients;
        public readonly ChefTradeOfferRewardModel[] Rewards;

        /// <summary>
        /// One shared instance with no ingredients, so its IsActive is false and every prompt flag
        /// is false. Shown flags set on it are seen by all code that uses Empty.
        /// </summary>
        public static readonly ChefTradeOfferModel Empty = new ChefTradeOfferModel(new ChefTradeOfferIngredientModel[0], new ChefTradeOfferRewardModel[0], false, false, false);

        private readonly bool _showTradeOfferTooltipRequested;
        private readonly bool _showTradeOfferPopupRequested;
        private readonly bool _showExitConfirmationPopupRequested;
        
        private bool _isTradeOfferTooltipShown;
        private bool _isTradeOfferPopupShown;
        private bool _isExitConfirmationPopupShown;
        
        public ChefTradeOfferModel(ChefTradeOfferIngredientModel[] ingredients, ChefTradeOfferRewardModel[] rewards, bool shouldShowTradeOfferTooltip, bool shouldShowTradeOfferPopup, bool shouldShowExitConfirmationPopup)
        {
            this.Ingredients = ingredients;
            this.Rewards = rewards;
            _showTradeOfferTooltipRequested = shouldShowTradeOfferTooltip;
            _showTradeOfferPopupRequested = shouldShowTradeOfferPopup;
            _showExitConfirmationPopupRequested = shouldShowExitConfirmationPopup;
        }
        

        /// <summary>
        /// An offer is active exactly when it lists at least one ingredient; rewards play no part.
        /// A null Ingredients array makes Any throw ArgumentNullException.
        /// </summary>
        public bool IsActive => Ingredients.Any();

        /// <summary>
        /// Plain settable flag with no tie to the prompt state below; no member here resets it.
        /// </summary>
        public bool ShouldSendTradeOfferTooltipClickedAnalytics { get; set; }
        
        public bool ShouldShowTradeOfferTooltip => !_isTradeOfferTooltipShown && _showTradeOfferTooltipRequested;

        public bool ShouldShowTradeOfferPopup => !_isTradeOfferPopupShown && _showTradeOfferPopupRequested;

        public bool ShouldShowExitConfirmationPopup => !_isExitConfirmationPopupShown && _showExitConfirmationPopupRequested;


        /// <summary>
        /// One-way: nothing here clears the flag, so after this call ShouldShowTradeOfferTooltip
        /// stays false for this instance. The other two Set...Shown methods work the same way.
        /// </summary>
        public void SetTradeOfferTooltipShown()
        {
            _isTradeOfferTooltipShown = true;
        }

        public void SetTradeOfferPopupShown()
        {
            _isTradeOfferPopupShown = true;
        }

        public void SetExitConfirmationPopupShown()
        {
            _isExitConfirmationPopupShown = true;
        }
    }
}
