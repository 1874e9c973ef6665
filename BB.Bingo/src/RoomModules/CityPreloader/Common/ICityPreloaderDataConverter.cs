/*
 * Declares how one CityPreloaderDto is converted into the module's CityPreloaderModel.
 */
using BB.Bingo.RoomModules.CityPreloader.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.CityPreloader.Common
{
    internal interface ICityPreloaderDataConverter
    {
        CityPreloaderModel ConvertToCityPreloaderModel(CityPreloaderDto model);
    }
}
