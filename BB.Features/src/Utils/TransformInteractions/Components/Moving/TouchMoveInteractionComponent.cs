/*
 * Drags a target node with a single touch that must start inside a container node. On drag start,
 * the node's origin plus the touch vector is stored as an offset. Each move then sets the origin
 * to that offset minus the current touch vector, so the node follows the finger. Any drag state
 * other than Start or Move ends the use, and so does touch deactivation.
 */
using BB.Features.Utils.TransformInteractions.Common;
using BB.Features.Utils.TransformInteractions.Settings;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.V3;

namespace BB.Features.Utils.TransformInteractions.Components.Moving
{
    internal class TouchMoveInteractionComponent : TouchInteractionComponentBase
    {
        private readonly AbstractNode _targetNode;
        private readonly AbstractNode _containerNode;
        private readonly TouchMoveInteractionSettings _settings;

        /// <summary>
        /// Holds the origin at drag start plus the start touch vector and stays fixed for the whole
        /// drag.
        /// </summary>
        private Vector2D _offset;

        public TouchMoveInteractionComponent(IInteractionInputManager interactionInputManager,
            AbstractNode targetNode,
            AbstractNode containerNode,
            TouchMoveInteractionSettings settings)
            : base(interactionInputManager, TransformInteractionType.TouchMoving)
        {
            _targetNode = targetNode;
            _containerNode = containerNode;
            _settings = settings;
        }

        protected override int MinAllowedTouches => 1;
        protected override int MaxAllowedTouches => 1;

        /// <summary>
        /// Use begins on a drag Start inside the container, not when touch activates.
        /// </summary>
        protected override void OnTouchActivate()
        {
        }

        protected override void OnTouchDeactivate()
        {
            StopUsing();
        }

        protected override void OnInteractionInputManagerPropagatingEvent(Event e)
        {
            if (e is DragDropEvent dragDropEvent)
            {
                switch (dragDropEvent.State)
                {
                    case DragDropState.Start:
                        // A drag that starts outside the container is ignored, and its moves are
                        // then dropped because IsUsing stays false.
                        if (!_containerNode.IsInPoint(dragDropEvent.CurrentTouch.Location,
                            _containerNode.BoundingRect)) return;

                        StartUsing();
                        _offset = _targetNode.TransformModel.Origin + GetCurrentVector(dragDropEvent);
                        break;
                    case DragDropState.Move when !IsUsing:
                        return;
                    case DragDropState.Move:
                        // Example: origin (10, 0) and start touch (100, 50) give offset (110, 50);
                        // a move to (80, 50) sets the origin to (30, 0).
                        var dif = _offset - GetCurrentVector(dragDropEvent);
                        _targetNode.SetCenteredOrigin(_containerNode.BoundingRect, dif);
                        break;
                    default:
                        StopUsing();
                        break;
                }
            }
        }

        private Vector2D GetCurrentVector(DragDropEvent dragDropEvent)
        {
            var result = dragDropEvent.CurrentTouch.GetLocationVector();
            // When scale dependence is on, touch vectors are divided by the node's scale; for
            // example, (100, 50) at scale 2 becomes (50, 25).
            return !_settings.IsDependsOnScale ? result : Vector2D.Divide(result, _targetNode.TransformModel.Scale);
        }
    }
}
