/*
 * Holds the ball slider settings read from city data: the skin name.
 */
namespace BB.Bingo.RoomBasis.BallSlider.Common.Models
{
    internal class BallSliderInfoModel
    {
        public readonly string SkinName;

        public BallSliderInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
