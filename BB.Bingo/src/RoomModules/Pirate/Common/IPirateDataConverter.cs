/*
 * Turns a PirateDto into info and round models, and a separate mini-game DTO into a mini-game
 * model.
 */
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Features.Communication.Authentication.Dto;
namespace BB.Bingo.RoomModules.Pirate.Common {
    internal interface IPirateDataConverter {
        PirateInfoModel ToInfoModel(PirateDto dto);

        PirateRoundModel ToRoundModel(PirateDto dto);

        PirateMinigameModel ToMiniGameModel(PirateMinigameDto dto);
    }
}
