/*
 * Gathers keyboard key events and events translated from the touch panel, and sends each one to
 * the root node's event propagator. PropagatingEvent is raised first, so its observers see every
 * event before the node tree does. The translator starts from the game's default projection planes
 * and viewport. Screen manager notifications keep it up to date after that. Initialize must run
 * before any events flow. Dispose removes those subscriptions, releases the gesture kinds
 * Initialize retained, and then disposes the translator.
 */
using System;
using Monosyne;
using Monosyne.Events;
using Monosyne.Graphics;
using Monosyne.Input;
using Monosyne.Scene.V3;
using BB.Assets;

namespace BB.UI
{
    public class InputManager : IInputEventDispatcher, IDisposable
    {
        private readonly ScreenManager _screenManager;

        private readonly IKeyboard _keyboard;

        public readonly EventPropagator EventPropagator;
        public readonly GesturesTranslator GesturesTranslator;
        /// <summary>
        /// Starts with an empty handler, so PropagateEvent can invoke it without a null check.
        /// </summary>
        public event Action<Event> PropagatingEvent = @event => { };

        public InputManager(Game game, AbstractNode rootNode, ScreenManager screenManager)
        {
            EventPropagator = new EventPropagator(rootNode);
            GesturesTranslator = new GesturesTranslator(game.Platform.TouchPanel, game.RenderSupport.DefaultProjectionState.Description.Planes, game.RenderSupport.DefaultRasterizerContext.ViewPort);
            _screenManager = screenManager;
            _keyboard = game.Platform.Keyboard;
        }

        public void Initialize()
        {
            // Every gesture kind retained here is released in Dispose, so the two lists must stay
            // matched.
            GesturesTranslator.GesturesGroup.LongTap.Retain();
            GesturesTranslator.GesturesGroup.Swipe.Retain();
            GesturesTranslator.GesturesGroup.Tap.Retain();
            GesturesTranslator.GesturesGroup.Pinch.Retain();
            GesturesTranslator.GesturesGroup.DragDrop.Retain();

            // Key events and translated touch gestures all funnel into the same PropagateEvent
            // path.
            GesturesTranslator.Translated += OnTranslated;
            _screenManager.ViewPortChanged += OnViewPortChanged;
            _screenManager.ProjectionChanged += OnProjectionChanged;

            _keyboard.KeyDown += OnKeyDown;
            _keyboard.KeyUp += OnKeyUp;
        }

        public void Dispose()
        {
            _keyboard.KeyDown -= OnKeyDown;
            _keyboard.KeyUp -= OnKeyUp;

            GesturesTranslator.GesturesGroup.LongTap.Release();
            GesturesTranslator.GesturesGroup.Swipe.Release();
            GesturesTranslator.GesturesGroup.Tap.Release();
            GesturesTranslator.GesturesGroup.Pinch.Release();
            GesturesTranslator.GesturesGroup.DragDrop.Release();

            GesturesTranslator.Translated -= OnTranslated;
            _screenManager.ViewPortChanged -= OnViewPortChanged;
            _screenManager.ProjectionChanged -= OnProjectionChanged;
            ((IDisposable)GesturesTranslator).Dispose();
        }

        private void OnKeyDown(KeyEvent e)
        {
            PropagateEvent(e);
        }

        private void OnKeyUp(KeyEvent e)
        {
            PropagateEvent(e);
        }

        private void OnTranslated(Event e)
        {
            PropagateEvent(e);
        }

        private void OnViewPortChanged(ViewPort viewPort)
        {
            // Without this, touch locations would still be mapped against the viewport the
            // translator was constructed with.
            GesturesTranslator.ViewPort = viewPort;
        }

        private void OnProjectionChanged(RectangleF projection)
        {
            GesturesTranslator.CoordinateSystem = projection;
        }

        private void PropagateEvent(Event @event)
        {
            // Observers are notified before the node tree receives the event.
            PropagatingEvent(@event);
            EventPropagator.SendEvent(@event);
        }
    }
}
