/*
 * Builds and shows overlays over a scene node. Each overlay is a fading backdrop container holding
 * a pooled loading view (spinner, spinner with text, loading caption or invisible), optionally
 * with highlight exclusions inside it. The public Show methods go through layered ShowInternal
 * overloads that fill in position, fade and touch defaults. The last overload assembles the node
 * tree on the game thread, starts the appear animation and may register a navigation interceptor.
 * The returned IDisposable marshals teardown back to the game thread, where the animation is
 * stopped, the nodes are detached and disposed, and the loading view goes back to the pool.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Features.Overlays.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.Networking;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Monosyne.Utils;
using XLog;

namespace BB.Features.Overlays
{
    public class OverlayFactory : IOverlayFactory, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(OverlayFactory));

        /// <summary>
        /// Serves as the backdrop fade when no fade is wanted, and as the start value of the
        /// fade-in animation.
        /// </summary>
        private const float InvisibleFadeOpacity = 0;
        
        private readonly IThreadGuard _threadGuard;
        private readonly Game _game;
        private readonly FactoryWithFallback<OverlayAnimationSettings> _animationSettings;
        /// <summary>
        /// Loading views shared by all overlays from this factory. Each shown overlay takes one
        /// through PooledNode and gives it back when that node is disposed.
        /// </summary>
        private readonly ObjectPool<ILoadingView> _pool;
        private readonly NavigationStack _navigationStack;

        private const int Capacity = 0;

        public OverlayFactory(
            IThreadGuard threadGuard,
            Game game,
            IUiFactory uiFactory,
            NavigationStack navigationStack,
            FactoryWithFallback<OverlayAnimationSettings> animationSettings)
        {
            _threadGuard = threadGuard;
            _game = game;
            _navigationStack = navigationStack;
            _animationSettings = animationSettings;
            // The pool gets its views from uiFactory.Create<ILoadingView>(true) through this
            // delegate. Dispose below disposes the pool.
            _pool = new ObjectPool<ILoadingView>(() => uiFactory.Create<ILoadingView>(true), Capacity);
        }

        public IDisposable Show(IViewContext viewContext, OverlaySettings settings)
        {
            return Show(viewContext.View, settings);
        }

        /// <summary>
        /// Unpacks the settings and goes through the overload that centres the loading view on the
        /// current projection.
        /// </summary>
        public IDisposable Show(
            ContainerNode view,
            OverlaySettings settings)
        {
            var mode = settings.Mode;
            var handleTouches = settings.HandleTouches;
            var withFade = settings.WithFade;
            var staticFade = settings.StaticFade;
            var fadeLevel = settings.FadeLevel;
            var text = settings.Text;
            return ShowInternal(view, mode, text, handleTouches, withFade, staticFade, fadeLevel);
        }

        /// <summary>
        /// Same as Show, but each target node becomes an exclusion on a dedicated render node
        /// placed inside the backdrop.
        /// </summary>
        public IDisposable ShowHighlighted(Monosyne.Scene.V3.ContainerNode view, OverlaySettings settings,
            params AbstractNode[] highlightTargets)
        {
            var mode = settings.Mode;
            var handleTouches = settings.HandleTouches;
            var withFade = settings.WithFade;
            var staticFade = settings.StaticFade;
            var fadeLevel = settings.FadeLevel;
            var text = settings.Text;
            return ShowInternal(view, mode, text, handleTouches, withFade, staticFade, fadeLevel, highlightTargets);
        }

        /// <summary>
        /// Resolves to the short overload with handleTouches false, so withFade is false too. The
        /// result is a zero backdrop fade, no animation, no touch interception, and a white spinner
        /// at the container's origin.
        /// </summary>
        public IDisposable ShowSpinner(ContainerNode view)
        {
            return ShowInternal(view, OverlayModes.Spinner, Vector2D.Zero, string.Empty, false);
        }

        public IDisposable ShowSpinner(ContainerNode view, string text)
        {
            // Both Text and Spinner flags are set, so GetLoadingView picks the captioned spinner.
            return ShowInternal(view, OverlayModes.Text | OverlayModes.Spinner, Vector2D.Zero, text, false);
        }
        
        public IDisposable ShowSpinnerWithOverlay(ContainerNode view)
        {
            // Passing true enables both touch interception and the default 0.8 backdrop fade.
            // Because the mode is Spinner and staticFade defaults to false, the fade-in animation
            // runs.
            return ShowInternal(view, OverlayModes.Spinner, view.BoundingRect.GetMidpoint(), string.Empty, true);
        }

        public void Dispose()
        {
            _pool.Dispose();
        }

        private IDisposable ShowInternal(
            ContainerNode view,
            OverlayModes mode,
            string text,
            bool handleTouches,
            bool withFade,
            bool staticFade,
            float fadeLevel,
            AbstractNode[] highlightTargets = null)
        {
            // The settings-driven paths place the loading view at the midpoint of the game's
            // current projection, not of the target view.
            var position = _game.GetCurrentProjection().GetMidpoint();
            return ShowInternal(
                view,
                mode,
                position,
                text,
                handleTouches,
                withFade,
                staticFade,
                fadeLevel,
                highlightTargets);
        }

        /// <summary>
        /// This short form reuses handleTouches as withFade. Callers through it get both touch
        /// blocking and the backdrop fade, or neither.
        /// </summary>
        private IDisposable ShowInternal(
            ContainerNode view,
            OverlayModes mode,
            Vector2D position,
            string text,
            bool handleTouches,
            bool staticFade = false,
            float fadeLevel = 0.8f)
        {
            return ShowInternal(
                view,
                mode,
                position,
                text,
                handleTouches,
                handleTouches,
                staticFade,
                fadeLevel);
        }

        /// <summary>
        /// The main builder. Every public Show method ends here.
        /// </summary>
        private IDisposable ShowInternal(
            ContainerNode view,
            OverlayModes mode,
            Vector2D position,
            string text,
            bool handleTouches,
            bool withFade,
            bool staticFade,
            float fadeLevel = 0.8f,
            AbstractNode[] highlightTargets = null)
        {
            // Checks that the call is on the game thread before any scene node is created or
            // attached.
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Game, string.Empty);

            var container = GetContainer(handleTouches, withFade, fadeLevel);
            container.TransformModel.CalculateWorldParams(view.TransformModel);

            // IsNullOrEmpty covers both the null default from the non-highlight paths and an empty
            // params array from ShowHighlighted.
            if (!highlightTargets.IsNullOrEmpty())
            {
                var highlightContainer = GetHighlightContainer(highlightTargets);
                container.AddChild(highlightContainer);
            }

            var loadingView = GetLoadingView(mode, text);
            loadingView.TransformModel.Position = position;
            container.AddChild(loadingView);

            // Stays null when no animation runs; HideInternal stops it only when it is set.
            ActionActivator activator = null;
            // The animation runs only for modes with the Spinner flag, with fade on and staticFade
            // off. In that case the backdrop goes from 0 to 0.7 over FadeInDurationMs, and the
            // view's alpha goes from 0 to 255 over SpinnerAppearDurationMs, each shaped by its
            // configured curve. In every other case the backdrop keeps the level GetContainer gave
            // it.
            if (mode.HasFlag(OverlayModes.Spinner) && withFade && !staticFade)
            {
                var settings = _animationSettings.Get();
                var action = new ParallelInterval(new AbstractIntervalAction[]
                {
                    new InterpolateIntervalAction<float>()
                        .WithParameters(settings.FadeInDurationMs, InvisibleFadeOpacity, 0.7f, MathHelper.LinearInterpolation)
                        .WithAction((v) => { container.Fade = v; })
                        .WithTimeFunction(settings.FadeInInterpolationFunction),
                    new InterpolateIntervalAction<int>()
                        .WithParameters(settings.SpinnerAppearDurationMs, 0, 255, MathHelper.LinearInterpolation)
                        .WithAction(v => { loadingView.TransformModel.Color = new Color(255, 255, 255, (byte)v); })
                        .WithTimeFunction(settings.SpinnerAppearInterpolationFunction)
                });

                // Driven by the container's own frame pulse, so it ticks with that node.
                activator = new ActionActivator(container.GetFramePulse(), action);
                activator.Start();
            }
            else
            {
                // Without the animation the view is shown at full opacity straight away.
                loadingView.TransformModel.Color = Color.White;
            }

            // Appended after the view's existing children.
            view.AddChildAsLast(container);

            if (handleTouches)
            {
                // While the overlay is up, an interceptor tagged "Overlay" sits on the navigation
                // stack. Its unregistration is owned by the loading view, so it is removed when
                // that view is disposed during hide.
                var interceptor = new ActionCancellable(() => CancelResult.Pass) {NavigationTag = "Overlay",};
                _navigationStack.Register(interceptor);
                loadingView.AddOwnership(new DisposableSource(() => { _navigationStack.Unregister(interceptor); }));
            }

            // Every overlay shares this teardown path: disposing the handle queues HideInternal on
            // the game thread.
            return CreateDisposableSource(() => HideInternal(container, loadingView, activator));
        }

        /// <summary>
        /// Wraps an action so that disposing the result, from any thread, marshals the action onto
        /// the game thread environment instead of running it inline.
        /// </summary>
        private IDisposable CreateDisposableSource(Action action)
        {
            IDisposable CreateDispose()
            {
                return new DisposableSource(() => _game.Platform.GameThreadEnvironment.Marshal(action));
            }
            
            return CreateDispose();
        }

        /// <summary>
        /// The animation is stopped first, so its callbacks no longer write Fade or Color to nodes
        /// that are being torn down.
        /// </summary>
        private static void HideInternal(
            ContainerNode container,
            PooledNode<ILoadingView> loadingView,
            ActionActivator actionActivator)
        {
            actionActivator?.Stop();

            var parent = (ContainerNode) container.Parent;
            // Teardown needs the parent. Without one, nothing is detached or disposed; the call
            // only logs an error, and the pooled view is not returned.
            if (parent != null)
            {
                parent.RemoveChild(container, ComponentRemoveMode.DontNotify);
                container.RemoveChild(loadingView, ComponentRemoveMode.DontNotify);
                container.Dispose();
                // Disposing the PooledNode is what returns the loading view to the pool.
                loadingView.Dispose();
            }
            else
            {
                Log.Error("[OverlayFactory] Trying to remove a child which does not have a parent");
            }
        }

        /// <summary>
        /// The order of checks decides the look. Noticeable wins over every other flag.
        /// HasFlag(Text | Spinner) needs both flags. So Spinner alone gives a plain spinner, and
        /// Text alone falls through to invisible.
        /// </summary>
        private PooledNode<ILoadingView> GetLoadingView(OverlayModes mode, string text)
        {
            var loadingView = new PooledNode<ILoadingView>(_game, _pool);
            loadingView.Id = "OverlayFactory.loadingView";
            if (mode.HasFlag(OverlayModes.Noticeable))
            {
                loadingView.Node.AsLoading();
            }
            else if (mode.HasFlag(OverlayModes.Text | OverlayModes.Spinner))
            {
                loadingView.Node.AsSpinner(text);
            }
            else if (mode.HasFlag(OverlayModes.Spinner))
            {
                loadingView.Node.AsSpinner();
            }
            else
            {
                loadingView.Node.AsInvisible();
            }

            return loadingView;
        }

        /// <summary>
        /// The backdrop gets fadeLevel only when withFade is set, otherwise 0. FadeEnabled follows
        /// handleTouches, not withFade. For example, ShowSpinnerWithOverlay gives fade 0.8 with
        /// FadeEnabled true.
        /// </summary>
        private FadeNode GetContainer(bool handleTouches, bool withFade, float fadeLevel)
        {
            float fade = withFade
                ? fadeLevel
                : InvisibleFadeOpacity;

            var container = new FadeNode(_game, fade) {FadeEnabled = handleTouches};
            container.Id = "OverlayFactory.FadeNode";
            return container;
        }
        
        private DedicatedRenderNode GetHighlightContainer(IReadOnlyCollection<AbstractNode> highlightTargets)
        {
            var highlightContainer = new DedicatedRenderNode(_game);
            // Each highlight target is wrapped in its own RegularExclusion.
            var exclusions = highlightTargets.SelectArray(exclusion => new RegularExclusion(exclusion) as IDedicatedRenderExclusion);
            highlightContainer.AddExclusions(exclusions);

            return highlightContainer;
        }

        /// <summary>
        /// Lends one pooled view to an overlay. The view is taken from the pool on construction,
        /// attached as a child on initialize, detached on deinitialize, and returned to the pool on
        /// Dispose.
        /// </summary>
        private class PooledNode<T> : ContainerNode
            where T : IContentView
        {
            public T Node { get; }
            private readonly ObjectPool<T> _pool;

            public PooledNode(Game game, ObjectPool<T> pool)
                : base(game)
            {
                _pool = pool;
                Node = _pool.TakeOne();
            }

            protected override void OnInitialize()
            {
                base.OnInitialize();
                this.AddChild(Node);
            }

            protected override void OnDeinitialize()
            {
                this.RemoveChild(Node, ComponentRemoveMode.DontNotify);
                base.OnDeinitialize();
            }

            protected override void Dispose(bool disposing)
            {
                // The view goes back to the pool only on the disposing path.
                if (disposing)
                {
                    _pool.Return(Node);
                }

                base.Dispose(disposing);
            }
        }
    }
}
