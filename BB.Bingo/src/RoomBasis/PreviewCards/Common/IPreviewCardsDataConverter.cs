/*
 * Converts a mobile layout DTO into the preview cards info model.
 */
using BB.Bingo.RoomBasis.PreviewCards.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.PreviewCards.Common
{
    internal interface IPreviewCardsDataConverter
    {
        PreviewCardsInfoModel ConvertToInfoModel(MobileLayoutDto dto);
    }
}
