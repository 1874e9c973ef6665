/*
 * Converts communal symbol data into models. The authentication DTO becomes the info model. The
 * round symbol and shifting effect DTOs become the same model types that the communication
 * service's events carry.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Communication.Dtos;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common
{
	internal interface ICommunalSymbolDataConverter
	{
		CommunalSymbolInfoModel ToInfoModel(CommunalSymbolDto dto);
		CommunalSymbolRoundSymbolModel ToRoundSymbolModel(CommunalSymbolRoundSymbolDto dto);
		CommunalSymbolShiftingEffectModel ToShiftingEffectModel(CommunalSymbolShiftingEffectDto dto);
	}
}
