/*
 * Zooms with two buttons. A click changes the scale once by the click coefficient. Holding a
 * button changes it by the hold coefficient on every frame pulse until the hold stops. Each click
 * and each hold is wrapped in StartUsing and StopUsing. Button handlers are attached only between
 * activation and deactivation, and deactivation also ends any hold still running.
 */
using BB.Features.Utils.TransformInteractions.Common;
using BB.Features.Utils.TransformInteractions.Settings;
using Monosyne;

namespace BB.Features.Utils.TransformInteractions.Components.Zooming
{
    internal class ButtonsZoomInteractionComponent : InteractionComponentBase
    {
        private readonly IScaleApplier _scaleApplier;
        private readonly ButtonsZoomInteractionSettings _settings;
        private readonly IFramePulse _framePulse;
        /// <summary>
        /// Set from a hold start until its stop, so the stop handler unsubscribes the pulse and
        /// calls StopUsing only while a hold is running.
        /// </summary>
        private bool _isZoomInHolding;
        private bool _isZoomOutHolding;

        public ButtonsZoomInteractionComponent(IScaleApplier scaleApplier,
            ButtonsZoomInteractionSettings settings,
            IFramePulse framePulse)
            : base(TransformInteractionType.ButtonsZooming)
        {
            _scaleApplier = scaleApplier;
            _settings = settings;
            _framePulse = framePulse;
        }

        protected override void OnActivate()
        {
            _settings.ZoomInButtonNode.ButtonClicked += OnZoomInButtonClicked;
            _settings.ZoomOutButtonNode.ButtonClicked += OnZoomOutButtonClicked;

            _settings.ZoomInButtonNode.HoldOnStarted += OnHoldZoomInOnStarted;
            _settings.ZoomInButtonNode.HoldOnStopped += OnHoldZoomInOnStopped;

            _settings.ZoomOutButtonNode.HoldOnStarted += OnHoldZoomOutOnStarted;
            _settings.ZoomOutButtonNode.HoldOnStopped += OnHoldZoomOutOnStopped;
        }

        protected override void OnDeactivate()
        {
            _settings.ZoomInButtonNode.ButtonClicked -= OnZoomInButtonClicked;
            _settings.ZoomOutButtonNode.ButtonClicked -= OnZoomOutButtonClicked;

            _settings.ZoomInButtonNode.HoldOnStarted -= OnHoldZoomInOnStarted;
            _settings.ZoomInButtonNode.HoldOnStopped -= OnHoldZoomInOnStopped;

            _settings.ZoomOutButtonNode.HoldOnStarted -= OnHoldZoomOutOnStarted;
            _settings.ZoomOutButtonNode.HoldOnStopped -= OnHoldZoomOutOnStopped;

            // Once the handlers are detached, a pending hold stop would never arrive, so both
            // holds are ended here; the flags make this do nothing when no hold is active.
            OnHoldZoomInOnStopped();
            OnHoldZoomOutOnStopped();
        }

        private void OnZoomInButtonClicked()
        {
            StartUsing();
            // Example: scale 1.0 with click coefficient 0.1 requests 1.1 from the applier, which
            // applies the min and max.
            _scaleApplier.Scale(_settings.ZoomClickCoefficient, _settings.MinScale, _settings.MaxScale);
            StopUsing();
        }

        private void OnZoomOutButtonClicked()
        {
            StartUsing();
            _scaleApplier.Scale(-_settings.ZoomClickCoefficient, _settings.MinScale, _settings.MaxScale);
            StopUsing();
        }

        private void OnHoldZoomInOnStarted()
        {
            StartUsing();
            _isZoomInHolding = true;
            // From here the scale changes on each frame until the hold stops or the component
            // deactivates.
            _framePulse.FramePulsate += OnFramePulsateZoomIn;
        }

        private void OnHoldZoomInOnStopped()
        {
            if (!_isZoomInHolding)
            {
                return;
            }

            _isZoomInHolding = false;
            _framePulse.FramePulsate -= OnFramePulsateZoomIn;
            StopUsing();
        }

        private void OnHoldZoomOutOnStarted()
        {
            StartUsing();
            _isZoomOutHolding = true;
            _framePulse.FramePulsate += OnFramePulsateZoomOut;
        }

        private void OnHoldZoomOutOnStopped()
        {
            if (!_isZoomOutHolding)
            {
                return;
            }

            _isZoomOutHolding = false;
            _framePulse.FramePulsate -= OnFramePulsateZoomOut;
            StopUsing();
        }

        private void OnFramePulsateZoomIn(float a)
        {
            // Adds the hold coefficient once per pulse; for example, 0.01 over 30 pulses requests
            // a total rise of 0.3.
            _scaleApplier.Scale(_settings.ZoomHoldOnCoefficient, _settings.MinScale, _settings.MaxScale);
        }

        private void OnFramePulsateZoomOut(float a)
        {
            _scaleApplier.Scale(-_settings.ZoomHoldOnCoefficient, _settings.MinScale, _settings.MaxScale);
        }
    }
}
