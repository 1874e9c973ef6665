/*
 * Maps a BallSliderDto, taken from the authentication DTO namespace, to a BallSliderInfoModel.
 */
using BB.Bingo.RoomBasis.BallSlider.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.BallSlider.Common
{
    internal interface IBallsSliderDataConverter
    {
        BallSliderInfoModel ToInfoModel(BallSliderDto dto);
    }
}
