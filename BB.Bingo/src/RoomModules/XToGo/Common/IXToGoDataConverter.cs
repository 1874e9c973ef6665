/*
 * Converts two distinct DTO types, both named XToGoDto but from different namespaces, into an info
 * model and a cards model.
 */
using BB.Bingo.RoomModules.XToGo.Common.Models;

namespace BB.Bingo.RoomModules.XToGo.Common;

internal interface IXToGoDataConverter
{
    XToGoInfoModel ToInfoModel(BB.Features.Communication.Authentication.Dto.XToGoDto dto);
    XToGoCardsModel ToXtgCardsModel(BB.Bingo.RoomModules.XToGo.Common.Communication.Dtos.XToGoDto dto);
}
