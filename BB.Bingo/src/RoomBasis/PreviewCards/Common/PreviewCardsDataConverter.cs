/*
 * Maps a mobile layout DTO to the preview cards info model by copying its tooltip flag and
 * timeout.
 */
using BB.Bingo.RoomBasis.PreviewCards.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.PreviewCards.Common
{
    internal class PreviewCardsDataConverter : IPreviewCardsDataConverter
    {
        public PreviewCardsInfoModel ConvertToInfoModel(MobileLayoutDto dto)
        {
            return new PreviewCardsInfoModel(dto.showTooltip, dto.timeoutMs);
        }
    }
}
