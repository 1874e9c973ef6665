/*
 * Drives the featured boats row toward the pier on every frame pulse after ChaseInitialPosition is
 * called. Each pulse advances the row's X, switches the boats to the moving or slowing animation
 * relative to the slow-down point, and stops chasing once X reaches the pier. Deceleration builds
 * up frame by frame past the slow-down point, and the step never falls below one unit. The frame
 * pulse subscription made in the constructor is removed only by Dispose.
 */
using System;
using System.Linq;
using BB.Assets;
using Monosyne;
using Monosyne.Content;

namespace BB.App.Facelift.UserInterface.Featured.Views
{
    internal class FeaturedBoatsControl : IFeaturedBoatsControl, IDisposable
    {
        /// <summary>
        /// Divisor that turns the pulse's elapsed value into seconds, treating it as milliseconds.
        /// </summary>
        const int Milliseconds = 1000;
        const int BoatAverageSpeed = 1;

        private readonly IFeaturedBoatsView _view;
        private readonly ScreenManager _screenManager;

        private bool _chasing;
        private float _defaultBoatVelocity;
        private float _currentDeceleration;

        public FeaturedBoatsControl(IFeaturedBoatsView view, ScreenManager screenManager)
        {
            _view = view;
            _screenManager = screenManager;

            _view.FramePulse.FramePulsate += OnPulsate;
        }

        private float ViewportWidth => _screenManager.Projection.Width;

        public float BoatDeceleration { get; set; }

        /// <summary>
        /// Boat 0 is the main boat, so at least one boat must exist.
        /// </summary>
        public int MainBoatWidth => _view.Boats[0].Width;

        /// <summary>
        /// Only visible boats count, so hiding boats shortens the span used for placement and
        /// viewport checks.
        /// </summary>
        public int BoatsWidth => _view.Boats.Where(b => b.Visible).Sum(b => b.Width);

        public float InitialPosition => _view.PierPosition.X;

        public float HorizontalPosition
        {
            get => _view.Position.X;
            set => _view.Position = new Vector2D(value, _view.Position.Y);
        }

        public float BoatVelocityScreenPerSecond
        {
            get => _defaultBoatVelocity;
            // Stores the fraction times the viewport width at the moment of assignment, so the
            // getter returns that scaled value and later width changes are not applied.
            set => _defaultBoatVelocity = ViewportWidth * value;
        }

        public void SetOffscreenPosition()
        {
            // Puts the row's right edge exactly at the screen's left edge.
            HorizontalPosition = -BoatsWidth;
        }

        public void ChaseInitialPosition()
        {
            _chasing = true;
        }

        public bool IsInViewport()
        {
            return HorizontalPosition + BoatsWidth > 0 && HorizontalPosition < ViewportWidth;
        }

        public void Dispose()
        {
            _view.FramePulse.FramePulsate -= OnPulsate;
        }

        private void OnPulsate(float elapsed)
        {
            if (!_chasing)
            {
                return;
            }

            // A row that is fully off screen is snapped to just left of the screen before moving,
            // so it always enters from the left.
            if (!IsInViewport())
            {
                SetOffscreenPosition();
            }

            HorizontalPosition += CalculateSpeed(elapsed);

            // Before the slow-down point the boats move at full speed and deceleration resets;
            // past it, each pulse adds BoatDeceleration again, e.g. 0.155 per pulse.
            if (HorizontalPosition < _view.SlowDownStartPosition.X)
            {
                _view.Move();
                _currentDeceleration = 0;
            }
            else
            {
                _view.SlowDown();
                _currentDeceleration += BoatDeceleration;
            }

            // The position is not clamped to the pier, so the last step can end slightly past it.
            if (HorizontalPosition >= InitialPosition)
            {
                _chasing = false;
                _currentDeceleration = 0;
            }
        }

        private float CalculateSpeed(float elapsed)
        {
            // E.g. a 1000-wide viewport with 0.33 gives 330 per second; a 16 ms pulse gives 5.28
            // minus the deceleration so far, and once that drops below 1 the step is held at 1.
            float speed = _defaultBoatVelocity * elapsed / Milliseconds - _currentDeceleration;

            if (speed < BoatAverageSpeed)
            {
                speed = BoatAverageSpeed;
            }

            return speed;
        }
    }
}
