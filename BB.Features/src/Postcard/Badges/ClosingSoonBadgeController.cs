/*
 * Shows a closing-soon badge for one city and refreshes its remaining time every second. The city
 * facade is resolved from the city id when the controller is built. The view is created on
 * initialize, added to the canvas with scaling on start, and removed on stop.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.City;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Postcard.Badges
{
    internal class ClosingSoonBadgeController : ControllerBase
    {
        private readonly IBadgeViewFactory _badgeViewFactory;
        private readonly ICityFacade _cityFacade;

        private IClosingSoonBadgeView _closingSoonBadge;

        public ClosingSoonBadgeController(PostcardBadgeParameters parameters, IBadgeViewFactory badgeViewFactory, Func<int, ICityFacade> cityFacadeFactory)
        {
            _badgeViewFactory = badgeViewFactory;
            _cityFacade = cityFacadeFactory(parameters.CityId);
        }

        protected override void OnInitialize()
        {
            _closingSoonBadge = _badgeViewFactory.CreateClosingSoonBadgeView();
        }

        protected override async void OnStart()
        {
            Canvas.AddWithScaling(_closingSoonBadge);

            // OnStart is async void, so this loop keeps running after OnStart returns. It ends at
            // the next check once the controller is no longer alive or the city stops being time
            // limited.
            while (IsControllerAlive && _cityFacade.IsTimeLimited)
            {
                // Clamps at zero after the end time: an end of 1000 with a current time of 1005
                // gives 0, not -5.
                long timeLeft = _cityFacade.City.EndUnixTimestamp > Time.UnixTimestamp ? _cityFacade.City.EndUnixTimestamp - Time.UnixTimestamp : 0;
                _closingSoonBadge.SetTimeLeft(timeLeft);
                await Monosyne.GameTimer.Wait(TimeSpan.FromSeconds(1), Canvas.GetFramePulse());
            }
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_closingSoonBadge);
        }

        protected override void OnDispose()
        {
            _closingSoonBadge.Dispose();
        }
    }
}
