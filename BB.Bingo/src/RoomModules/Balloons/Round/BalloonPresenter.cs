/*
 * Drives one balloon on its route view: it attaches the view to a placeholder, runs the flight for
 * the model's duration and reports whether the player clicked it. A click starts the blow-up
 * animation on the view, and Dispose detaches and disposes the view.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Balloons.Common.Models;
using BB.Bingo.RoomModules.Balloons.Round.Views;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Balloons.Round
{
    internal class BalloonPresenter : IBalloonPresenter
    {
        private readonly BalloonModel _model;
        private readonly IBalloonsRouteView _view;

        public BalloonPresenter(BalloonModel model, IBalloonsRouteView view)
        {
            _model = model;
            _view = view;
        }

        public string BalloonUuid => _model.BalloonUuid;

        public async Task<bool> LaunchBalloonAsync(ContainerNode placeholder, CancellationToken token)
        {
            // Set by the click handler and read once the flight ends, so the result is true if any
            // click came during the flight.
            var isClicked = false;
            Action onBalloonClicked = async () =>
            {
                isClicked = true;
                await _view.BlowUpBalloonAsync(token);
            };

            try
            {
                _view.Clicked += onBalloonClicked;
                placeholder.AddChild(_view);
                await _view.LaunchBalloonAsync(_model.FlyDurationMs, token);
                return isClicked;
            }
            finally
            {
                // The handler is removed even when the flight throws, so later clicks no longer
                // start a blow-up.
                _view.Clicked -= onBalloonClicked;
            }
        }

        public void HideBalloon() => _view.HideBalloon();

        public void HideBalloonPointer() => _view.HideBalloonPointer();

        public void Dispose()
        {
            if (_view is { })
            {
                _view.RemoveFromParentSafe(ComponentRemoveMode.Collapse);
                _view.Dispose();
            }
        }
    }
}
