/*
 * Zooms with the mouse wheel while active. Each wheel event adds the wheel delta times the
 * coefficient to the scale, within the settings' min and max. When OnlyIfMouseInViewPort is set,
 * wheel events outside the container's bounding rectangle are ignored. Each wheel step is a
 * complete use, opened and closed around its single scale change.
 */
using BB.Features.Utils.TransformInteractions.Common;
using BB.Features.Utils.TransformInteractions.Settings;
using Monosyne.Events;
using Monosyne.Scene.V3;

namespace BB.Features.Utils.TransformInteractions.Components.Zooming
{
    internal class WheelZoomInteractionComponent : InteractionComponentBase
    {
        private readonly IInteractionInputManager _interactionInputManager;
        private readonly IScaleApplier _scaleApplier;
        private readonly AbstractNode _containerNode;
        private readonly WheelZoomInteractionSettings _settings;

        public WheelZoomInteractionComponent(IInteractionInputManager interactionInputManager,
            IScaleApplier scaleApplier,
            AbstractNode containerNode,
            WheelZoomInteractionSettings settings)
            : base(TransformInteractionType.WheelZooming)
        {
            _interactionInputManager = interactionInputManager;
            _scaleApplier = scaleApplier;
            _containerNode = containerNode;
            _settings = settings;
        }

        protected override void OnActivate()
        {
            // Listens only while active, so wheel input has no effect otherwise.
            _interactionInputManager.PropagatingEvent += OnInteractionInputManagerPropagatingEvent;
        }

        protected override void OnDeactivate()
        {
            _interactionInputManager.PropagatingEvent -= OnInteractionInputManagerPropagatingEvent;
        }

        private void OnInteractionInputManagerPropagatingEvent(Event e)
        {
            // Because of short-circuiting, the position test runs only when the setting limits
            // wheel zoom to the container.
            if (e is WheelEvent wheelEvent && (!_settings.OnlyIfMouseInViewPort ||
                                               _containerNode.IsInPoint(wheelEvent.Touch.Location,
                                                   _containerNode.BoundingRect)))
            {
                StartUsing();
                // Example: a wheel delta of -120 with coefficient 0.001 lowers the scale by 0.12.
                _scaleApplier.Scale(wheelEvent.WheelDelta * _settings.ZoomCoefficient, _settings.MinScale,
                    _settings.MaxScale);
                StopUsing();
            }
        }
    }
}
