/*
 * Converts save-up market DTOs into models: a market DTO into SaveUpMarketModel, and a purchase
 * response DTO into a SaveUpDataModel of SaveUpMarketPurchaseModel.
 */
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Market.Models;
using BB.Features.SaveUpGame.Market.Communication.Dto;

namespace BB.Features.SaveUpGame.Market.Communication
{
	interface ISaveUpMarketConverter
	{
		SaveUpMarketModel ConvertToMarketModel(SaveUpMarketDto dto);
		SaveUpDataModel<SaveUpMarketPurchaseModel> ConvertToMarketPurchaseModel(SaveUpMarketPurchaseResponseDto dto);
	}
}
