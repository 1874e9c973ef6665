/*
 * Keeps the renderer's default orthographic projection and viewport in step with the display, and
 * controls whether the screen stays on. The constructor applies both for the current display mode,
 * limits the view to landscape orientations and subscribes to display mode changes; Dispose only
 * unsubscribes. On a change, the settings are updated and the projection and viewport are
 * recomputed. ScreenChanged is raised on the next frame only if either of them differed.
 */
using System;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Graphics.States;
using Monosyne.Platform;
using Monosyne.Threading;
using XLog;

namespace BB.Assets
{
    public class ScreenManager : IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("ScreenManager");
        private readonly Game _game;
        public readonly ScreenSettings Settings;
        /// <summary>
        /// Set once by Initialize(true); after that, SetKeepScreenOn ignores every request.
        /// </summary>
        private bool _screenIsAlwaysOn;

        public ScreenManager(Game game, ScreenSettings settings)
        {
            _game = game;
            Settings = settings;

            var displayMode = game.GameView.CurrentDisplayMode;
            UpdateProjectionState(Projection);
            UpdateRasterizerState(displayMode.Size, Projection);

            game.GameView.SupportedOrientation = ScreenOrientation.LandscapeLeft | ScreenOrientation.LandscapeRight;
            game.GameView.DisplayModeChange += OnDisplayModeChanged;
        }

        public Rectangle CoordinateSystem => Settings.CoordinateSystem;
        public RectangleF Projection => Settings.Projection;

        public event Action<RectangleF> ProjectionChanged = t => { };
        public event Action<ViewPort> ViewPortChanged = t => { };
        public event Action ScreenChanged = () => { };

        public void Initialize(bool screenIsAlwaysOn)
        {
            if (screenIsAlwaysOn)
            {
                // The flag is set after this call, because SetKeepScreenOn returns early once the
                // flag is set.
                SetKeepScreenOn(true);
                _screenIsAlwaysOn = true;
            }
        }

        public void SetKeepScreenOn(bool value)
        {
            if (_screenIsAlwaysOn)
                return;

            // The change is marshalled to the game thread environment instead of being applied on
            // the caller's thread.
            _game.GameThreadEnvironment.MarshalAsync(() => { _game.GameView.KeepScreenOn = value; });
        }

        public void Dispose()
        {
            _game.GameView.DisplayModeChange -= OnDisplayModeChanged;
        }

        private void OnDisplayModeChanged(DisplayMode displayMode)
        {
            Settings.Update(displayMode);
            var projectionChanged = UpdateProjectionState(Projection);
            Log.Info($"Display mode changed: {displayMode.Size}");
            // The non-short-circuit | makes the viewport update run even when the projection has
            // already changed.
            if (projectionChanged | UpdateRasterizerState(displayMode.Size, Projection))
                _game.ExecuteOnNextFrame(ScreenChanged);
        }

        private bool UpdateRasterizerState(Size screenSize, RectangleF projection)
        {
            Log.Debug($"UpdateViewPort[screenSize:{screenSize}]");

            // The viewport covers the whole screen from 0,0 and is derived with the current
            // projection. A new default rasterizer context is installed, and ViewPortChanged
            // raised, only when the viewport differs from the game's current one.
            var viewPort = ViewPort.CreateViewPort(0, 0, screenSize.Width, screenSize.Height, ref projection);
            var changed = !viewPort.Equals(_game.GetCurrentViewPort());
            if (changed)
            {
                var rasterizerContext = new RasterizerContext(_game.RenderSupport.RasterizerStatesManager
                    .ScissorDisableViewPortEnable)
                {
                    ViewPort = viewPort
                };
                _game.RenderSupport.DefaultRasterizerContext = rasterizerContext;
                Log.Debug($"ViewPortChanged[viewPort:{viewPort}]");
                ViewPortChanged(viewPort);
            }

            return changed;
        }

        private bool UpdateProjectionState(RectangleF projection)
        {
            Log.Debug($"UpdateProjectionState[projection:{projection}]");

            var currentProjection = _game.GetCurrentProjection();
            // Only a projection that differs from the current one replaces the default projection
            // state and raises ProjectionChanged.
            var isChanged = !RectangleF.Equals(ref projection, ref currentProjection);
            if (isChanged)
            {
                var projectionDescription = ProjectionDescription.Orthogonal(projection);
                _game.RenderSupport.DefaultProjectionState = new ProjectionState(projectionDescription);
                Log.Debug($"ProjectionChanged[projection:{projection}]");
                ProjectionChanged(projection);
            }

            return isChanged;
        }
    }
}
