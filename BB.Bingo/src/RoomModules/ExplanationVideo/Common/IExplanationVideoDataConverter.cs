/*
 * Turns the explanation video DTO from the authentication DTO namespace into this module's info
 * model.
 */
using BB.Bingo.RoomModules.ExplanationVideo.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.ExplanationVideo.Common
{
    internal interface IExplanationVideoDataConverter
    {
        ExplanationVideoInfoModel ToInfoModel(ExplanationVideoDto dto);
    }
}
