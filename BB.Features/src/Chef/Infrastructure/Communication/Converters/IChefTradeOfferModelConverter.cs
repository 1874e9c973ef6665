/*
 * Converts trade offer DTOs for the pantry: offers into ChefTradeOfferModel, given every
 * ingredient keyed by int id, and accept responses into an accepted offer view model.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels;

namespace BB.Features.Chef.Infrastructure.Communication.Converters
{
	internal interface IChefTradeOfferModelConverter
	{
		ChefTradeOfferModel Convert(ChefTradeOfferDto dto, IReadOnlyDictionary<int, IngredientModel> allIngredients);
		ChefAcceptedTradeOfferViewModel Convert(ChefAcceptTradeOfferResponseDto dto);
	}
}
