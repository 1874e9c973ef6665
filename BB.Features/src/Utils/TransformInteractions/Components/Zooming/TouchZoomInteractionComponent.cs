/*
 * Scales the target node with a two-finger pinch, and is in use while touch activation holds with
 * exactly two touches. Each pinch event multiplies the current ScaleX by one plus the change in
 * finger distance times the settings coefficient, and passes the result to the scale applier with
 * the min and max scale.
 */
using BB.Features.Utils.TransformInteractions.Common;
using BB.Features.Utils.TransformInteractions.Settings;
using Monosyne.Events;
using Monosyne.Scene.V3;

namespace BB.Features.Utils.TransformInteractions.Components.Zooming
{
    internal class TouchZoomInteractionComponent : TouchInteractionComponentBase
    {
        private readonly IScaleApplier _scaleApplier;
        private readonly AbstractNode _targetNode;
        private readonly TouchZoomInteractionSettings _settings;

        public TouchZoomInteractionComponent(IInteractionInputManager interactionInputManager,
            IScaleApplier scaleApplier,
            AbstractNode targetNode,
            TouchZoomInteractionSettings settings)
            : base(interactionInputManager, TransformInteractionType.TouchZooming)
        {
            _scaleApplier = scaleApplier;
            _targetNode = targetNode;
            _settings = settings;
        }

        protected override int MinAllowedTouches => 2;
        protected override int MaxAllowedTouches => 2;

        protected override void OnTouchActivate()
        {
            StartUsing();
        }

        protected override void OnTouchDeactivate()
        {
            StopUsing();
        }

        protected override void OnInteractionInputManagerPropagatingEvent(Event e)
        {
            if (e is PinchEvent pinchEvent)
            {
                // Example: distance from 200 to 210 with coefficient 0.01 gives 0.1, so scale 1.0
                // becomes 1.1; a shrinking distance gives a factor below one.
                var diff = (pinchEvent.CurrentDistance - pinchEvent.PreviousDistance) * _settings.ZoomCoefficient;
                _scaleApplier.ApplyScale((diff + 1) * _targetNode.TransformModel.ScaleX, _settings.MinScale,
                    _settings.MaxScale);
            }
        }
    }
}
