/*
 * Converts raw touch panel input into gesture events and republishes each one through
 * PropagatingEvent for interaction components. The gesture translator is kept in step with the
 * screen's viewport and projection whenever they change. Pinch and drag-drop recognition are
 * retained for the manager's lifetime. Dispose releases them, removes every subscription and then
 * disposes the translator.
 */
using System;
using BB.Assets;
using Monosyne;
using Monosyne.Events;
using Monosyne.Graphics;
using Monosyne.Input;

namespace BB.Features.Utils.TransformInteractions.Common
{
    public class InteractionInputManager : IInteractionInputManager, IDisposable
    {
        private readonly ScreenManager _screenManager;
        private readonly GesturesTranslator _gesturesTranslator;

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action<Event> PropagatingEvent = _ => { };

        public InteractionInputManager(Game game, ScreenManager screenManager)
        {
            _screenManager = screenManager;
            _gesturesTranslator = new GesturesTranslator(game.Platform.TouchPanel,
                game.RenderSupport.DefaultProjectionState.Description.Planes,
                game.RenderSupport.DefaultRasterizerContext.ViewPort);

            _gesturesTranslator.GesturesGroup.Pinch.Retain();
            _gesturesTranslator.GesturesGroup.DragDrop.Retain();

            _gesturesTranslator.Translated += OnTranslated;
            _screenManager.ViewPortChanged += OnViewPortChanged;
            _screenManager.ProjectionChanged += OnProjectionChanged;
        }

        /// <summary>
        /// Write-only setter that passes the value straight to the drag-drop gesture listener.
        /// </summary>
        public int DragDropStartTime
        {
            set => _gesturesTranslator.GesturesGroup.DragDrop.Listener.StartTime = value;
        }

        public float DragDropThreshold
        {
            set => _gesturesTranslator.GesturesGroup.DragDrop.Listener.NormalizedThreshold = value;
        }

        public void Dispose()
        {
            _gesturesTranslator.GesturesGroup.Pinch.Release();
            _gesturesTranslator.GesturesGroup.DragDrop.Release();
            _gesturesTranslator.Translated -= OnTranslated;
            _screenManager.ViewPortChanged -= OnViewPortChanged;
            _screenManager.ProjectionChanged -= OnProjectionChanged;
            // Disposed last, after its gestures are released and its event handler is detached.
            _gesturesTranslator.Dispose();
        }

        private void OnViewPortChanged(ViewPort viewPort)
        {
            _gesturesTranslator.ViewPort = viewPort;
        }

        private void OnProjectionChanged(RectangleF projection)
        {
            _gesturesTranslator.CoordinateSystem = projection;
        }

        private void OnTranslated(Event @event)
        {
            PropagatingEvent(@event);
        }
    }
}
