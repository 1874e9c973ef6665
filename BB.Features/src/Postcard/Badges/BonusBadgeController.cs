/*
 * Shows an extra-game badge for the postcard's city. The view is created once from the city id in
 * OnInitialize and disposed in OnDispose. Start and stop only attach it to the canvas and detach
 * it again.
 */
using BB.Assets;
using BB.Controllers;

namespace BB.Features.Postcard.Badges
{
    internal class BonusBadgeController : ControllerBase
    {
        private readonly PostcardBadgeParameters _parameters;
        private readonly IExtraGameBadgeViewFactory _extraGameBadgeViewFactory;

        private BB.Features.Badges.Views.IExtraGameBadgeView _badge;

        public BonusBadgeController(PostcardBadgeParameters parameters, IExtraGameBadgeViewFactory extraGameBadgeViewFactory)
        {
            _parameters = parameters;
            _extraGameBadgeViewFactory = extraGameBadgeViewFactory;
        }

        protected override void OnInitialize()
        {
            _badge = _extraGameBadgeViewFactory.Create(_parameters.CityId);
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_badge);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_badge);
        }

        protected override void OnDispose()
        {
            _badge.Dispose();
        }
    }
}
