/*
 * Adapts the base tooltip's input handling with optional predicates and maps showing and hiding
 * onto named states of a control component holder. The base class calls OnShown and OnHidden when
 * it changes IsShown, and these move TooltipStates to the configured show or hide state, "show"
 * and "default" unless other names are given. The touch, wheel and point overrides each use an
 * injected function when one was passed and otherwise fall back to a default. Touch and wheel
 * checks also return false whenever auto hiding is off, so the base handler then skips those
 * branches. The second constructor only forwards differently named predicates to the first.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Point = Monosyne.Point;

namespace BB.Features.Views.Components
{
    /// <summary>
    /// Tooltip that switches named states on show and hide; a null predicate means the default
    /// behaviour.
    /// </summary>
    public class TooltipComponent : TooltipComponentBase
    {
        private readonly Func<Point, bool> _isTouchAllowedFunc;
        private readonly Func<Point, bool> _isWheelAllowedFunc;
        private readonly Func<AbstractPointerEvent, bool> _isInPointFunc;
        private readonly string _showState;
        /// <summary>
        /// When false, outside touches and wheel input never hide the tooltip; it still closes
        /// through "hideRequested", the back key or a direct Hide call.
        /// </summary>
        private readonly bool _enableAutoHiding;
        /// <summary>
        /// Protected so derived types can read the hide state name and drive TooltipStates
        /// themselves.
        /// </summary>
        protected readonly string HideStateName;
        protected readonly IControlComponentHolder TooltipStates;

        public TooltipComponent(
            InputManager inputManager,
            ContainerNode tooltipContainerNode,
            IControlComponentHolder tooltipStates,
            Func<Point, bool> isTouchAllowedFunc = null,
            Func<Point, bool> isWheelAllowedFunc = null,
            Func<AbstractPointerEvent, bool> isInPointFunc = null,
            bool shouldAcceptTouchOnHide = false,
            string showState = "show",
            string hideState = "default",
            bool allowMoveEvent = false,
            bool enableAutoHiding = true)
            : base(inputManager, tooltipContainerNode, shouldAcceptTouchOnHide, allowMoveEvent)
        {
            TooltipStates = tooltipStates;
            _isTouchAllowedFunc = isTouchAllowedFunc;
            _isWheelAllowedFunc = isWheelAllowedFunc;
            _isInPointFunc = isInPointFunc;
            _showState = showState;
            _enableAutoHiding = enableAutoHiding;
            HideStateName = hideState;
            // Lets any child raise "hideRequested" to close the tooltip.
            tooltipContainerNode.AddEventHandler("hideRequested", _ => Hide());
        }

        /// <summary>
        /// The names BB.Bingo's Merge item view gives the touch, wheel and point checks.
        /// </summary>
        public TooltipComponent(
            InputManager inputManager,
            ContainerNode tooltipContainerNode,
            IControlComponentHolder tooltipStates,
            Func<Point, bool> enableHandling,
            Func<Point, bool> punchPopValidation,
            Func<AbstractPointerEvent, bool> shouldShowValidation)
            : this(inputManager, tooltipContainerNode, tooltipStates, isTouchAllowedFunc: enableHandling,
                isWheelAllowedFunc: punchPopValidation, isInPointFunc: shouldShowValidation)
        {
        }

        protected override void OnShown()
        {
            // Runs after the base has set IsShown and subscribed to input, and before the Shown
            // event fires.
            TooltipStates.ToState(_showState);
        }

        protected override void OnHidden()
        {
            TooltipStates.ToState(HideStateName);
        }

        protected override bool IsTouchAllowed(Point touchPoint)
        {
            // With no predicate, every touch is examined; without auto hiding, none is.
            return _enableAutoHiding && (_isTouchAllowedFunc == null || _isTouchAllowedFunc(touchPoint));
        }

        protected override bool IsInPoint(AbstractPointerEvent pointerEvent)
        {
            // A supplied check fully replaces the container bounds test, so it decides both which
            // touches are consumed and which pointer moves are accepted.
            if (_isInPointFunc != null)
            {
                return _isInPointFunc(pointerEvent);
            }
            return base.IsInPoint(pointerEvent);
        }

        protected override bool IsWheelAllowed(Point touchPoint)
        {
            // Gated like touches; with auto hiding on and no predicate, every wheel event hides
            // the tooltip.
            return _enableAutoHiding && (_isWheelAllowedFunc == null || _isWheelAllowedFunc(touchPoint));
        }
    }
}
