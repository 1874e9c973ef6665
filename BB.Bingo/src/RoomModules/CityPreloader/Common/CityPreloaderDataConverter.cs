/*
 * Builds a CityPreloaderModel from its DTO by copying the skin name and video asset and turning
 * each button into a time step of id and time. A null buttons array makes Select throw
 * ArgumentNullException.
 */
using System.Linq;
using BB.Bingo.RoomModules.CityPreloader.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;

namespace BB.Bingo.RoomModules.CityPreloader.Common
{
    internal class CityPreloaderDataConverter : ICityPreloaderDataConverter
    {
        public CityPreloaderModel ConvertToCityPreloaderModel(CityPreloaderDto model)
        {
            return new CityPreloaderModel(
                model.skinName,
                model.videoAsset,
                model.buttons.Select(b => new CityPreloaderTimeStepModel(b.id, b.time)).ToArray(model.buttons.Length));
        }
    }
}
