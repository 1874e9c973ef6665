/*
 * Builds the content path of the city-specific ball scene from the current session's city id,
 * which is fixed when the resolver is constructed.
 */
using BB.Bingo.Common.Session;

namespace BB.Bingo.RoomBasis.BallSlider.Common
{
    internal class BallsSliderPathResolver : IBallsSliderPathResolver
    {
        private const string BallObject = "ball.object";


        private readonly string _ballPathFormat;


        #region Constructors

        public BallsSliderPathResolver(IBingoSession bingoSession)
        {
            _ballPathFormat = string.Format("dynamic/bingo/city_{0}/ball", bingoSession.City.Id);
        }

        #endregion


        #region Implementation of IBallsSliderPathResolver

        public string GetBallPath()
        {
            // For a city id of 7 this returns "dynamic/bingo/city_7/ball/ball.object".
            return _ballPathFormat + '/' + BallObject;
        }

        #endregion
    }
}
