/*
 * Converts the server's ball slider DTO into an info model, carrying over only the skin name.
 */
using BB.Bingo.RoomBasis.BallSlider.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.BallSlider.Common
{
    internal class BallsSliderDataConverter : IBallsSliderDataConverter
    {
        public BallSliderInfoModel ToInfoModel(BallSliderDto dto)
        {
            return new BallSliderInfoModel(dto.skinName);
        }
    }
}
