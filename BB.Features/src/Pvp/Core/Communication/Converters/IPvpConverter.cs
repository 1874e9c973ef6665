/*
 * Converts PvP response DTOs into models: arena purchase, lobby data into event info, duel
 * results, close and ticket purchase. It also converts a duel user DTO into a user model and an
 * array of end-round user DTOs into an array of models.
 */
using BB.Features.Pvp.Core.Communication.Dtos;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Core.Communication.Converters
{
    internal interface IPvpConverter
    {
        PvpArenaPurchaseModelBase ConvertToArenaPurchaseModel(PvpArenaPurchaseResponse dto);
        PvpUserModel ConvertToUserModel(PvpDuelUserDto dto);
        PvpEventModel ConvertToEventInfoModel(PvpGetLobbyResponse dto);
        PvpDuelResultsModel ConvertToDuelResultsModel(PvpDuelResultsResponse dto);
        PvpEndRoundUserModel[] ConvertToEndRoundUserModel(PvpEndRoundUserDto[] users);
        PvpCloseModel ConvertToCloseModel(PvpCloseResponse dto);
        PvpBuyTicketsModel ConvertToBuyTicketsModel(PvpBuyTicketsResponse dto);
    }
}
