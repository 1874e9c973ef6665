/*
 * Copies the header DTO's skin name and stars-widget flag into an immutable HeaderInfoModel, with
 * no validation or defaults.
 */
using BB.Bingo.RoomBasis.Header.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Header.Common
{
    internal class HeaderDataConverter : IHeaderDataConverter
    {
        public HeaderInfoModel ToInfoModel(HeaderDto dto)
        {
            return new HeaderInfoModel(
                dto.skinName,
                dto.starsWidgetEnabled);
        }
    }
}
