/*
 * Creates the slider and ball views used by the round bar controller. The slider view comes from
 * the UI factory and is switched to the requested mode before it is returned. Ball views come from
 * a factory built on the city-specific ball path, and each one gets its number, and with it its
 * column look, before the caller adds it to the slider.
 */
using BB.Assets;
using BB.Bingo.Common.Factories;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views;
using ContentSystem;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomBasis.BallSlider.Common
{
    internal class BallsSliderViewsFactory : IBallsSliderViewsFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly BuiltinIfNoExternalViewFactory<IBallView> _ballViewFactory;


        #region Constructors

        public BallsSliderViewsFactory(
                IContentProvider contentProvider,
                IUiFactory uiFactory,
                IBallsSliderPathResolver ballsSliderPathResolver)
        {
            _uiFactory = uiFactory;
            // The path is resolved once here, so the city in the session when this factory is
            // built decides the ball content for the factory's whole life.
            _ballViewFactory = new BuiltinIfNoExternalViewFactory<IBallView>(ballsSliderPathResolver.GetBallPath(), contentProvider, uiFactory);
        }

        #endregion

        #region Implementation of IBallsSliderViewsFactory

        public IBallSliderView CreateBallSliderView(BallsSliderMode mode)
        {
            var ballSliderView = _uiFactory.Create<IBallSliderView>(true);
            ballSliderView.SetMode(mode);
            return ballSliderView;
        }

        public IBallView CreateBallView(int number)
        {
            var ballView = _ballViewFactory.Create();
            ballView.SetNumber(number);
            return ballView;
        }

        #endregion
    }
}
