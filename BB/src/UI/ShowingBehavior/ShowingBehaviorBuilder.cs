/*
 * Assembles a show or hide effect for a content view by wrapping its content node in a chain of
 * parts, innermost first: scalable, scale, tap-outside cancel, fade and move. The chain ends in
 * either a snapshot part or a plain add into the view. The fluent methods only record flags and
 * settings. Build walks the flags in that fixed order, feeds each part's Canvas to the next part
 * and copies the content's DrawOrder onto it. The resulting parts, plus any given to AddPart, are
 * driven as one unit by BuiltBehavior: added in list order, animated together, removed in list
 * order and disposed in reverse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.UI.ShowingBehavior
{
    public class ShowingBehaviorBuilder
    {
        private readonly ContainerNode _view;
        private readonly IContentView _child;
        private readonly IShowingBehaviorPartsFactory _partsFactory;
        private readonly Snapshots.ISnapshotManager _snapshotManager;
        private readonly List<IPartBehavior> _additionalParts;

        private bool _fade;
        private bool _fadeIn;
        private bool _fadeOut;
        private bool _snapshot;
        private bool _scalable;
        private bool _scaleIn;
        private bool _scaleOut;
        private bool _moveIn;
        private bool _moveOut;
        private bool _cancelOnTapOutside;
        private bool _fullscreen;

        private FadeSettings _fadeSettings;
        private SnapshotSettings _snapshotSettings;
        private FadeAnimationSettings _fadeInSettings;
        private FadeAnimationSettings _fadeOutSettings;
        private ScalableSettings _scalableSettings;
        private ScaleSettings _scaleInSettings;
        private ScaleSettings _scaleOutSettings;
        private MoveSettings _moveInSettings;
        private MoveSettings _moveOutSettings;
        private CancelOnTapOutsideSettings _cancelOnTapOutsideSettings;

        public ShowingBehaviorBuilder(ContainerNode view, IContentView child, IShowingBehaviorPartsFactory factory, Snapshots.ISnapshotManager snapshotManager)
        {
            _view = view;
            _child = child;
            _partsFactory = factory;
            _snapshotManager = snapshotManager;
            _additionalParts = new List<IPartBehavior>();
        }

        /// <summary>
        /// Settings are stored as given, null included, and handed to the parts factory in Build.
        /// </summary>
        public ShowingBehaviorBuilder Scalable(ScalableSettings scalableSettings = null)
        {
            _scalable = true;
            _scalableSettings = scalableSettings;
            return this;
        }

        public ShowingBehaviorBuilder ScaleIn(ScaleSettings scaleSettings = null)
        {
            _scaleIn = true;
            _scaleInSettings = scaleSettings;
            return this;
        }

        public ShowingBehaviorBuilder ScaleOut(ScaleSettings scaleSettings = null)
        {
            _scaleOut = true;
            _scaleOutSettings = scaleSettings;
            return this;
        }

        public ShowingBehaviorBuilder Fade(FadeSettings fadeSettings)
        {
            _fade = true;
            _fadeSettings = fadeSettings;
            return this;
        }

        public ShowingBehaviorBuilder FadeIn(FadeAnimationSettings fadeInSettings)
        {
            _fadeIn = true;
            _fadeInSettings = fadeInSettings;
            return this;
        }

        public ShowingBehaviorBuilder FadeOut(FadeAnimationSettings fadeOutSettings)
        {
            _fadeOut = true;
            _fadeOutSettings = fadeOutSettings;
            return this;
        }

        public ShowingBehaviorBuilder MoveIn(MoveSettings moveInSettings)
        {
            _moveIn = true;
            _moveInSettings = moveInSettings;
            return this;
        }
        
        public ShowingBehaviorBuilder MoveOut(MoveSettings moveOutSettings)
        {
            _moveOut = true;
            _moveOutSettings = moveOutSettings;
            return this;
        }

        /// <summary>
        /// Snapshot mode turns on only while the snapshot manager reports it is enabled. When it is
        /// off, the fade flags stay in effect and Build places the content with a plain add part.
        /// The settings are kept either way.
        /// </summary>
        public ShowingBehaviorBuilder Snapshot(SnapshotSettings snapshotSettings)
        {
            _snapshot = _snapshotManager.IsEnabled;
            _snapshotSettings = snapshotSettings;
            return this;
        }
        
        /// <summary>
        /// With no settings given, a tap outside cancels the child when it implements ICancallable.
        /// Otherwise it falls back to the helper's default settings, whose action is empty.
        /// </summary>
        public ShowingBehaviorBuilder CancelOnTapOutside(CancelOnTapOutsideSettings cancelOnTapOutsideSettings)
        {
            _cancelOnTapOutside = true;

            if (cancelOnTapOutsideSettings != null)
            {
                _cancelOnTapOutsideSettings = cancelOnTapOutsideSettings;
            }
            else
            {
                if (_child is ICancallable cancallable)
                {
                    _cancelOnTapOutsideSettings = new CancelOnTapOutsideSettings(() => cancallable.Cancel());
                }
                else
                {
                    _cancelOnTapOutsideSettings = ShowingBehaviorHelper.DefaultCancelOnTapOutsideSettings;
                }
            }

            return this;
        }

        /// <summary>
        /// Read by Build only in snapshot mode, where it is passed into the snapshot settings.
        /// </summary>
        public ShowingBehaviorBuilder Fullscreen()
        {
            _fullscreen = true;
            return this;
        }

        /// <summary>
        /// Extra parts are appended after the built chain at Build time. They are added after the
        /// content is placed in the view and disposed before the chain parts.
        /// </summary>
        public void AddPart(IPartBehavior part)
        {
            _additionalParts.Add(part);
        }

        public IBuiltBehavior Build()
        {
            var parts = new List<IPartBehavior>(5);

            // childCanvas always holds the outermost node built so far; each enabled step wraps it
            // and replaces it.
            AbstractNode childCanvas = _child.Content;
            // baseId mirrors the wrapping, with each applied step prefixing its name. For example,
            // a child of type Dialog with content Id "x" that is scalable and faded ends as
            // "_fade._scalable.childCanvas.<Dialog>x".
            var baseId = "childCanvas.<" + _child.GetType().Name + ">" + _child.Content.Id;

            if (_scalable)
            {
                var processor = _partsFactory.Scalable(childCanvas, _scalableSettings);
                childCanvas = CorrectCanvas(processor.Canvas);
                baseId = "_scalable." + baseId;

                parts.Add(processor);
            }

            // When the child itself implements IScalableNode, the child is scaled directly;
            // otherwise the scale part animates the node returned by AnimationObject.
            var scalable = _child is IScalableNode ? ((IScalableNode)_child) : null;
            if (_scaleIn)
            {
                // The animation object wraps the current canvas, and the scale part wraps the
                // animation object's canvas. Both go into the list, animation object first.
                var processor =
                    _partsFactory.AnimationObject(childCanvas, out var scaleInAnimationNode);
                var scaleProcessor = _partsFactory.Scale(processor.Canvas, scalable ?? scaleInAnimationNode,_scaleInSettings);
                childCanvas = CorrectCanvas(scaleProcessor.Canvas);
                baseId = "_scaleIn." + baseId;

                parts.Add(processor);
                parts.Add(scaleProcessor);
            }

            // Repeats the ScaleIn wiring with the ScaleOut settings; if both flags are set, two
            // separate animation layers are stacked.
            if (_scaleOut)
            {
                var processor =
                    _partsFactory.AnimationObject(childCanvas, out var scaleOutAnimationNode);
                var scaleProcessor = _partsFactory.Scale(processor.Canvas, scalable ?? scaleOutAnimationNode, _scaleOutSettings);
                childCanvas = CorrectCanvas(scaleProcessor.Canvas);
                baseId = "_scaleOut." + baseId;

                parts.Add(processor);
                parts.Add(scaleProcessor);
            }

            if (_cancelOnTapOutside)
            {
                var processor = _partsFactory.CancelOnTapOutside(childCanvas, _child.Content, _cancelOnTapOutsideSettings);
                childCanvas = CorrectCanvas(processor.Canvas);
                baseId = "_cancelOnTapOutside." + baseId;

                parts.Add(processor);
            }

            // In snapshot mode the fade parts are skipped, and their fade value is passed to the
            // snapshot part below instead.
            if (_fade && !_snapshot)
            {
                var processor = _partsFactory.Fade(childCanvas, _fadeSettings);
                childCanvas = CorrectCanvas(processor.Canvas);
                baseId = "_fade." + baseId;

                parts.Add(processor);
            }

            if (_fadeIn && !_snapshot)
            {
                var processor = _partsFactory.FadeAnimated(childCanvas, _fadeInSettings);
                childCanvas = CorrectCanvas(processor.Canvas);
                baseId = "_fadeIn." + baseId;

                parts.Add(processor);
            }

            if (_fadeOut && !_snapshot)
            {
                // FadeOut uses the same FadeAnimated part as FadeIn, and only the settings differ;
                // the helper's default, for example, fades from 0.8 down to 0.
                var processor = _partsFactory.FadeAnimated(childCanvas, _fadeOutSettings);
                childCanvas = CorrectCanvas(processor.Canvas);
                baseId = "_fadeOut." + baseId;

                parts.Add(processor);
            }

            // Same choice as for scaling: a child that is an IMovableNode is moved itself;
            // otherwise the animation object's node is moved.
            var movable = _child is IMovableNode ? ((IMovableNode)_child) : null;
            if (_moveIn)
            {
                var processor =
                    _partsFactory.AnimationObject(childCanvas, out var moveInAnimationNode);
                var moveProcessor = _partsFactory.Move(processor.Canvas, movable ?? moveInAnimationNode, _moveInSettings);
                childCanvas = CorrectCanvas(moveProcessor.Canvas);
                baseId = "_moveIn." + baseId;

                parts.Add(processor);
                parts.Add(moveProcessor);
            }

            if (_moveOut)
            {
                var processor =
                    _partsFactory.AnimationObject(childCanvas, out var moveOutAnimationNode);
                var moveProcessor = _partsFactory.Move(processor.Canvas, movable ?? moveOutAnimationNode,_moveOutSettings);
                childCanvas = CorrectCanvas(moveProcessor.Canvas);
                baseId = "_moveOut." + baseId;

                parts.Add(processor);
                parts.Add(moveProcessor);
            }

            // An Id already set on the outermost canvas is kept; only a missing or empty one gets
            // the generated name.
            if (childCanvas.Id.IsNullOrEmpty())
            {
                childCanvas.Id = baseId;
            }

            // Snapshot mode replaces the plain add. The fade value is chosen by priority: Fade,
            // then FadeIn, then FadeOut, and last the snapshot settings' own Fade. For example,
            // FadeIn with default settings passes 0.8 along with the blur radius.
            // _snapshotSettings is read in every branch, so Snapshot must have been given
            // settings.
            if (_snapshot)
            {
                IPartBehavior snapshotProcessor;

                if (_fade)
                {
                    snapshotProcessor = _partsFactory.Snapshot(_view, childCanvas, new SnapshotSettings(_snapshotSettings.BlurRadius, _fadeSettings.FadeInitialCoefficient, _fullscreen));
                }
                else if (_fadeIn)
                {
                    snapshotProcessor = _partsFactory.Snapshot(_view, childCanvas, new SnapshotSettings(_snapshotSettings.BlurRadius, _fadeInSettings.FadeTo, _fullscreen));
                }
                else if (_fadeOut)
                {
                    snapshotProcessor = _partsFactory.Snapshot(_view, childCanvas, new SnapshotSettings(_snapshotSettings.BlurRadius, _fadeOutSettings.FadeTo, _fullscreen));
                }
                else
                {
                    snapshotProcessor = _partsFactory.Snapshot(_view, childCanvas, new SnapshotSettings(_snapshotSettings.BlurRadius, _snapshotSettings.Fade, _fullscreen));
                }

                parts.Add(snapshotProcessor);
            }
            else
            {
                // Without snapshot, this part places the outermost canvas into the view and sits
                // after all wrappers in the list.
                var partBehavior = _partsFactory.Add(_view, childCanvas);
                parts.Add(partBehavior);
            }

            // Copied at Build time, so parts added to the builder afterwards do not reach this
            // behavior.
            parts.AddRange(_additionalParts);

            // Add and Remove run in list order, inner wrapper first. Every AnimateAsync task
            // starts at once, and the combined task completes when the slowest one does. Disposal
            // runs over the reversed list: extra parts first, then the add or snapshot part, then
            // the wrappers from outermost to innermost.
            return new BuiltBehavior(() => parts.ForEach(part => part.Add()),
                () => Task.WhenAll(parts.Select(part => part.AnimateAsync())),
                () => parts.ForEach(part => part.EndAnimate()),
                () => parts.ForEach(part => part.Remove()),
                Enumerable.Reverse(parts));

            // Each wrapper takes the content's DrawOrder, so the chain draws at the position the
            // content alone would.
            AbstractNode CorrectCanvas(AbstractNode canvas)
            {
                canvas.DrawOrder = _child.Content.DrawOrder;
                return canvas;
            }
        }

        /// <summary>
        /// Handle returned by Build; its owner keeps the chain alive until disposing it.
        /// </summary>
        private sealed class BuiltBehavior : IBuiltBehavior
        {
            private readonly Action _addAction;
            private readonly Func<Task> _animateFunc;
            private readonly Action _onAnimatedAction;
            private readonly Action _onDisposingAction;
            private readonly IEnumerable<IDisposable> _disposables;

            public BuiltBehavior(Action addAction, Func<Task> animateFunc, Action onAnimatedAction, Action onDisposingAction, IEnumerable<IDisposable> disposables)
            {
                _addAction = addAction;
                _animateFunc = animateFunc;
                _onAnimatedAction = onAnimatedAction;
                _onDisposingAction = onDisposingAction;
                _disposables = disposables;
            }

            public void Add()
            {
                _addAction();
            }

            /// <summary>
            /// End-of-animation callbacks run only after every part's animation has finished. If
            /// any animation task faults, the await rethrows and the callbacks are skipped.
            /// </summary>
            public async Task AnimateAsync()
            {
                await _animateFunc();
                _onAnimatedAction?.Invoke();
            }

            /// <summary>
            /// Remove is invoked on every part before any part is disposed.
            /// </summary>
            public void Dispose()
            {
                _onDisposingAction?.Invoke();
                _disposables.DisposeAll();
            }
        }
    }
}
