/*
 * Converts trade offer DTOs into models. The ingredient ids in an offer are resolved against a
 * caller-supplied dictionary of all ingredients, and every reward is built through the injected
 * reward converter. One overload builds the offer shown to the player. The other builds the result
 * of accepting it: the offered rewards and the rewards actually received.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;
using System.Collections.Generic;

namespace BB.Features.Chef.Infrastructure.Communication.Converters
{
    internal class ChefTradeOfferModelConverter : IChefTradeOfferModelConverter
    {
        private readonly IRewardConverter _rewardConverter;

        public ChefTradeOfferModelConverter(IRewardConverter rewardConverter)
        {
            _rewardConverter = rewardConverter;
        }

        public ChefTradeOfferModel Convert(ChefTradeOfferDto dto, IReadOnlyDictionary<int, IngredientModel> allIngredients)
        {
            // The dictionary indexer throws KeyNotFoundException if the offer names an ingredient
            // id that is missing from allIngredients.
            var ingredients = dto.ingredients.SelectArray(ingr => new ChefTradeOfferIngredientModel(allIngredients[ingr.ingredientId], ingr.amount));
            // Each inner reward array is one option the player can choose. For example, two inner
            // arrays of three and one rewards give two options.
            var options = dto.options.SelectArray(r => new ChefTradeOfferRewardModel(r.SelectArray(_rewardConverter.Convert)));
            return new ChefTradeOfferModel(ingredients, options, dto.shouldShowTooltip, dto.shouldShowPopup, dto.shouldShowExitConfirmationPopup);
        }

        public ChefAcceptedTradeOfferViewModel Convert(ChefAcceptTradeOfferResponseDto dto)
        {
            var options = dto.options.SelectArray(_rewardConverter.Convert);
            // The rewards actually granted come from processedRewards and are kept apart from the
            // offered options.
            var received = dto.processedRewards.SelectArray(_rewardConverter.Convert);
            return new ChefAcceptedTradeOfferViewModel(options, received);
        }
    }
}
