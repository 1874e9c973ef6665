/*
 * Converter contract that derives both the horse race info model and its game model from the same
 * authentication DTO.
 */
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
    interface IHorseRaceDataConverter
    {
        HorseRaceInfoModel ToInfoModel(HorseRaceDto dto);
        HorseRaceGameModel ToGameModel(HorseRaceDto dto);
    }
}
