/*
 * Base class for tooltips that open on Show and close when the user interacts elsewhere. While
 * shown and active, it listens to the input manager's propagating events. A touch inside the
 * tooltip is accepted and keeps it open, while an allowed touch outside, the Back key or an
 * allowed wheel event calls Hide. Subclasses supply OnShown and OnHidden, which run before the
 * matching event, and decide which touch and wheel positions count. While IsActive is false, input
 * is ignored and Show and Hide only log an error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.UI;
using Core.Utils;
using Monosyne;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.Views.Components
{
    public abstract class TooltipComponentBase : ITooltipComponent, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("TooltipComponentBase");

        private readonly InputManager _inputManager;
        private readonly bool _shouldAcceptTouchOnHide;
        private readonly bool _allowMoveEvent;
        private bool _isActive;
        protected readonly ContainerNode TooltipContainerNode;
        /// <summary>
        /// This is true from Show until Hide, and each of those returns early when the flag already
        /// holds the value it would set.
        /// </summary>
        protected bool IsShown;

        public event Action Shown = delegate { };
        public event Action Hidden = delegate { };

        protected TooltipComponentBase(
            InputManager inputManager,
            ContainerNode tooltipContainerNode,
            bool shouldAcceptTouchOnHide = false,
            bool allowMoveEvent = false)
        {
            _inputManager = inputManager;
            TooltipContainerNode = tooltipContainerNode;
            _shouldAcceptTouchOnHide = shouldAcceptTouchOnHide;
            _allowMoveEvent = allowMoveEvent;
            _isActive = true;
        }

        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Assigning the current value does nothing, so setting it twice never subscribes
                // twice.
                if (_isActive != value)
                {
                    _isActive = value;
                    if (value)
                    {
                        // Turning active back on subscribes again only while the tooltip is shown,
                        // so input can then close it.
                        if (IsShown)
                        {
                            Subscribe();
                        }
                    }
                    else
                    {
                        // The handler is removed even while the tooltip is shown, so it stays open
                        // and ignores input until IsActive is set back to true.
                        Unsubscribe();
                    }
                }
            }
        }

        public void Show()
        {
            if (IsShown)
            {
                return;
            }

            if (!IsActive)
            {
                Log.Error("Component not active. Show cancelled.");
                return;
            }

            IsShown = true;
            Subscribe();
            OnShown();
            Shown();
        }

        public Task ShowAsync(CancellationToken token)
        {
            if (IsShown)
            {
                return Task.CompletedTask;
            }

            // The task follows the Hidden event, so it completes when the tooltip closes, not when
            // it opens. If Show refuses because the component is inactive, the task keeps waiting
            // for Hidden or for cancellation.
            var shownTask = TaskUtils.FromEventSafe(
                a => Hidden += a, 
                a => Hidden -= a,
                token);
            
            Show();
            return shownTask;
        }

        public void Hide()
        {
            if (!IsShown)
            {
                return;
            }

            // While inactive, the tooltip stays open and IsShown stays true.
            if (!IsActive)
            {
                Log.Error("Component not active. Hide cancelled.");
                return;
            }

            IsShown = false;
            Unsubscribe();
            OnHidden();
            Hidden();
        }

        public void Toggle()
        {
            if (IsShown)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        public virtual void Dispose()
        {
            Unsubscribe();
        }

        protected abstract void OnShown();

        protected abstract void OnHidden();

        protected abstract bool IsTouchAllowed(Point touchPoint);

        protected virtual bool IsWheelAllowed(Point touchPoint)
        {
            return true;
        }

        protected virtual bool IsInPoint(AbstractPointerEvent pointerEvent)
        {
            return TooltipContainerNode.IsInPoint(pointerEvent.Touch.Location,
                TooltipContainerNode.ResolveSize());
        }

        private void Subscribe()
        {
            _inputManager.PropagatingEvent += OnInputManagerPropagatingEvent;
        }

        private void Unsubscribe()
        {
            _inputManager.PropagatingEvent -= OnInputManagerPropagatingEvent;
        }

        private void OnInputManagerPropagatingEvent(Event e)
        {
            switch (e)
            {
                // A touch the subclass allows is accepted if it lands inside the tooltip, which
                // then stays open. Outside the tooltip, the touch is accepted only when
                // shouldAcceptTouchOnHide was set, and Hide runs either way.
                case TouchEvent touchEvent
                    when IsTouchAllowed(touchEvent.Touch.Location):
                    if (IsInPoint(touchEvent))
                    {
                        touchEvent.Accept();
                        return;
                    }

                    if (_shouldAcceptTouchOnHide)
                    {
                        touchEvent.Accept();
                    }

                    Hide();
                    return;
                case KeyEvent keyEvent
                    when keyEvent.KeyCode == Keys.Back:
                    Hide();
                    return;
                // A wheel event closes the tooltip but is not accepted.
                case WheelEvent wheelEvent
                    when IsWheelAllowed(wheelEvent.Touch.Location):
                    Hide();
                    break;
                case PointerMoveEvent pointerMoveEvent:
                    // Pointer moves never close the tooltip; a move inside it is accepted unless
                    // allowMoveEvent was set.
                    if (!_allowMoveEvent && IsInPoint(pointerMoveEvent))
                    {
                        pointerMoveEvent.Accept();
                    }

                    break;
            }
        }
    }
}
