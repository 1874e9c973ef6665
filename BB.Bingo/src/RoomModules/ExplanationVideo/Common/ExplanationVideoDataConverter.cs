/*
 * Copies the server's explanation-video DTO into the read-only info model field by field.
 * file_name becomes VideoAssetName and tooltip_show_on_start becomes IsShowTooltip.
 */
using BB.Bingo.RoomModules.ExplanationVideo.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.ExplanationVideo.Common
{
    internal class ExplanationVideoDataConverter : IExplanationVideoDataConverter
    {
        public ExplanationVideoInfoModel ToInfoModel(ExplanationVideoDto dto)
        {
            return new ExplanationVideoInfoModel(
                dto.skin_name, dto.file_name, dto.show_on_start, dto.tooltip_show_on_start, dto.tooltip_timeout);
        }
    }
}
