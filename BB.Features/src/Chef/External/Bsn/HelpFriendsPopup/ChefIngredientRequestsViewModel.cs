/*
 * Holds the data of one fetch for the help-friends popup: the request rows, the gifting limits,
 * the request limit, the chef tier and the cooldown end time. The controller reads row ids and the
 * row count from it, and the helps-count area reads the send amount, tier and cooldown.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
    internal class ChefIngredientRequestsViewModel
    {
        public readonly IReadOnlyList<ChefHelpFriendsTableItemViewModel> ChefIngredientRequestModels;
        public readonly GiftingLimitationsModel GiftingLimitationsModel;
        public readonly int RequestsLimit;
        public readonly int ChefTier;
        /// <summary>
        /// The moment the helps-count countdown runs to when IngredientSendAmount is zero.
        /// </summary>
        public readonly DateTime GiftingLimitationsCooldown;

        public ChefIngredientRequestsViewModel(
            IReadOnlyList<ChefHelpFriendsTableItemViewModel> chefIngredientRequestModels,
            GiftingLimitationsModel giftingLimitationsModel, 
            int requestsLimit,
            int chefTier,
            DateTime giftingLimitationsCooldown)
        {
            ChefIngredientRequestModels = chefIngredientRequestModels;
            GiftingLimitationsModel = giftingLimitationsModel;
            RequestsLimit = requestsLimit;
            ChefTier = chefTier;
            GiftingLimitationsCooldown = giftingLimitationsCooldown;
        }
    }
}
