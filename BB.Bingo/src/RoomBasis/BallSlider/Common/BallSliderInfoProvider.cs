/*
 * Reports whether the ball slider module is active for a city. Collect converts the city's
 * ball_slider data into an info model, and the module counts as active once that model exists. A
 * later Collect with no ball_slider data keeps the model from an earlier call, so the module stays
 * active.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.BallSlider.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.BallSlider.Common
{
    internal class BallSliderInfoProvider : IModuleInfoProvider, IModuleCollector
    {
        private readonly IBallsSliderDataConverter _ballsSliderDataConverter;


        public BallSliderInfoProvider(IBallsSliderDataConverter ballsSliderDataConverter)
        {
            _ballsSliderDataConverter = ballsSliderDataConverter;
        }

        public bool IsActive => InfoModel != null;
        public string Id => "ball_slider";
        public ModuleType Type => ModuleType.Basis;

        public BallSliderInfoModel InfoModel { get; private set; }

        public CollectResult Collect(CityModuleDto data)
        {
            if (data.ball_slider != null)
            {
                InfoModel = _ballsSliderDataConverter.ToInfoModel(data.ball_slider);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
