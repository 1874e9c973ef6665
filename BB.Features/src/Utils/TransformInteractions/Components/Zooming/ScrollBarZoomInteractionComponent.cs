/*
 * Links a scroll bar to the target node's scale in both directions. Bar units are thousandths of
 * scale, and the page and content sizes come from the min and max scale. Dragging turns the bar
 * value back into a scale above the minimum and applies it. Every applied scale, from any source,
 * moves the bar to match. Touches on the bar mark the component as in use until an up or cancel
 * event.
 */
using BB.Features.Utils.TransformInteractions.Common;
using BB.Features.Utils.TransformInteractions.Settings;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Utils.TransformInteractions.Components.Zooming
{
    internal class ScrollBarZoomInteractionComponent : InteractionComponentBase
    {
        /// <summary>
        /// One bar unit equals 0.001 of scale.
        /// </summary>
        private const float ZoomCoefficient = 0.001f;

        private readonly IScaleApplier _scaleApplier;
        private readonly AbstractNode _targetNode;
        private readonly ScrollBarZoomInteractionSettings _settings;

        public ScrollBarZoomInteractionComponent(IScaleApplier scaleApplier,
            AbstractNode targetNode,
            ScrollBarZoomInteractionSettings settings)
            : base(TransformInteractionType.ScrollBarZooming)
        {
            _scaleApplier = scaleApplier;
            _targetNode = targetNode;
            _settings = settings;
            Initialize();
        }

        protected override void OnActivate()
        {
            _settings.ScrollBarNode.Dragging += OnScrollBarDragging;
            _settings.ScrollBarNode.TouchEvent += OnScrollBarTouchEvent;
        }

        protected override void OnDeactivate()
        {
            _settings.ScrollBarNode.TouchEvent -= OnScrollBarTouchEvent;
            _settings.ScrollBarNode.Dragging -= OnScrollBarDragging;
            // The up event of a drag in progress no longer arrives, so the use ends here.
            StopUsing();
        }

        public override void Dispose()
        {
            _scaleApplier.ScaleApplied -= OnScaleApplied;
            base.Dispose();
        }

        private void Initialize()
        {
            // Subscribed in the constructor and removed only in Dispose, so the bar follows scale
            // changes even while the component is inactive.
            _scaleApplier.ScaleApplied += OnScaleApplied;
            // Example: min 0.5 and max 3.0 give a page size of 500 and a content size of 3000.
            _settings.ScrollBarNode.NumericBar.PageSize = MathHelper.Round(_settings.MinScale / ZoomCoefficient);
            _settings.ScrollBarNode.NumericBar.ContentSize = MathHelper.Round(_settings.MaxScale / ZoomCoefficient);
            ApplyContentPosition(_targetNode.TransformModel.Scale);
        }

        private void OnScrollBarDragging(float value)
        {
            // Inverted bars count from the far end; for example, content 3000, page 500 and value
            // 0 give 2500, which becomes scale 2.5 + 0.5 = 3.0.
            var scaleDelta = _settings.IsInverted
                ? _settings.ScrollBarNode.NumericBar.ContentSize - _settings.ScrollBarNode.NumericBar.PageSize - value
                : value;

            _scaleApplier.ApplyScale(scaleDelta * ZoomCoefficient + _settings.MinScale, _settings.MinScale, _settings.MaxScale);
        }

        private void OnScrollBarTouchEvent(Monosyne.Scene.V3.Widgets.WidgetNode widgetNode, AbstractTouchEvent touchEvent)
        {
            switch (touchEvent)
            {
                case TouchEvent _:
                    StartUsing();
                    break;
                case UpEvent _:
                case CancelTouchEvent _:
                    StopUsing();
                    break;
            }
        }

        private void OnScaleApplied(Vector2D scale)
        {
            ApplyContentPosition(scale);
        }

        private void ApplyContentPosition(Vector2D scale)
        {
            // Only the axis that matches the bar's direction is read. Example: scale 1.5 with min
            // 0.5 gives position 1000, or 3000 - 500 - 1000 = 1500 when inverted.
            var baseScale = (_settings.ScrollBarNode.Direction == Direction.Horizontal ? scale.X : scale.Y) - _settings.MinScale;
            var valuePosition = baseScale / ZoomCoefficient;

            var value = _settings.IsInverted
                ? _settings.ScrollBarNode.NumericBar.ContentSize - _settings.ScrollBarNode.NumericBar.PageSize - valuePosition
                : valuePosition;

            _settings.ScrollBarNode.NumericBar.ContentPosition = value;
        }
    }
}
