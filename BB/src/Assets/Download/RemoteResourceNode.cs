/*
 * Shows a remotely loaded content view as this node's single child and swaps it whenever Path
 * changes. Setting Path cancels the pending load. Then, on the game thread, it disposes the old
 * view and asks the IRemoteResourceLoader for the new one. When the awaited result arrives it is
 * either added as a child or, if the request was cancelled meanwhile, disposed. Adding a view
 * sizes this node from its parent or from the content, scales the view to fit under StretchMode,
 * and may fade it in, and a parent change repeats that sizing, scaling and fade.
 */
using System;
using System.Threading;
using BB.MonosyneExt;
using BB.MonosyneExt.Components;
using BB.Utils;
using Monosyne;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Assets.Download {
    public class RemoteResourceNode<TResource> : ControlNode, IScaleComponentHolder where TResource : IContentView {
        /// <summary>
        /// Both events start with an empty handler, so raising them needs no null check. ViewLoaded
        /// passes the new view and ViewLoadError passes the path that failed.
        /// </summary>
        public event Action<TResource> ViewLoaded = _ => { };
        public event Action<string> ViewLoadError = _ => { };

        private readonly IRemoteResourceLoader _loader;
        private readonly bool _fadeAnimationEnabled;
        private readonly RepeatableCancellationTokenSource _repeatableCancellation;
        /// <summary>
        /// The view currently shown; null while nothing is loaded or after a null Path.
        /// </summary>
        private IContentView _view;
        private string _path;
        private StretchMode _stretchMode = StretchMode.Stretch;
        /// <summary>
        /// True when the loader reported the path as already loaded at the start of the request. It
        /// suppresses the fade-in and is reset when the view is removed.
        /// </summary>
        private bool _isPreloaded;

        public RemoteResourceNode(Monosyne.Game game, IRemoteResourceLoader loader, bool fadeAnimationEnabled = true) : base(game, 1) {
            _loader = loader;
            _fadeAnimationEnabled = fadeAnimationEnabled;
            _repeatableCancellation = new RepeatableCancellationTokenSource();
        }

        /// <summary>
        /// The map panel's form: preserveAspectRatio fits the view keeping its aspect ratio.
        /// </summary>
        public RemoteResourceNode(Monosyne.Game game, IRemoteResourceLoader loader, bool preserveAspectRatio, bool fadeAnimationEnabled = true) : this(game, loader, fadeAnimationEnabled) {
            if (preserveAspectRatio) {
                // Only a true preserveAspectRatio changes the mode; false keeps the default
                // Stretch.
                _stretchMode = StretchMode.Uniform;
            }
        }

        /// <summary>
        /// The craft reward icons' form: the loader already hands each node a view of its own, so
        /// needsOwnContent asks for nothing more.
        /// </summary>
        public RemoteResourceNode(Monosyne.Game game, IRemoteResourceLoader loader, bool needsOwnContent, bool fadeAnimationEnabled = true, bool preserveAspectRatio = false) : this(game, loader, preserveAspectRatio, fadeAnimationEnabled) {
        }

        public StretchMode StretchMode {
            get {
                return _stretchMode;
            }
            set {
                _stretchMode = value;
                // With no view yet, the new mode is just stored and applied when the next view is
                // added.
                if (_view != null) {
                    ScaleView();
                }
            }
        }

        public string Path {
            set {
                // Assigning the same path again does nothing, so it neither reloads nor cancels a
                // load in flight.
                if (_path != value) {
                    _path = value;
                    CancelCurrentDownload();
                    // The token is read after the cancel and captured for ProcessPath. ProcessPath
                    // drops the request if that token is cancelled by the time it runs, for
                    // example because Path changed again before a marshalled call executed.
                    var token = _repeatableCancellation.Token;
                    // View removal and the download start run on the game thread, so calls from
                    // other threads are marshalled there asynchronously.
                    if (Game.CheckAccess()) {
                        ProcessPath(value, token);
                    }
                    else {
                        Game.Platform.GameThreadEnvironment.MarshalAsync(() => {
                            ProcessPath(value, token);
                        });
                    }
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Cancelling before removing the view makes a load that finishes later take the
                // cancelled branch of StartDownload and dispose its result.
                CancelCurrentDownload();
                RemoveAndDisposeCurrentView();
            }
            base.Dispose(disposing);
        }

        protected override void OnParentChanged() {
            base.OnParentChanged();
            // A view added while the node had no parent or a zero size is sized, scaled and faded
            // again once the node is attached. The fade replays on every parent change unless the
            // view came preloaded.
            if (_view != null) {
                SetBounds();
                ScaleView();
                AnimateFade();
            }
        }

        private void ProcessPath(string path, CancellationToken token) {
            if (token.IsCancellationRequested) {
                return;
            }

            // The old view is removed even when the new path is null, which is how a null Path
            // clears the node.
            RemoveAndDisposeCurrentView();
            if (path == null) {
                return;
            }
            StartDownload(path, token);
        }

        private void RemoveAndDisposeCurrentView() {
            if (_view == null) {
                return;
            }
            // Detaches the content before disposing the view, then clears the preload flag so the
            // next view decides on its own whether to fade.
            RemoveChild(_view.Content);
            _view.Dispose();
            _isPreloaded = false;
            _view = null;
        }

        private void CancelCurrentDownload() {
            _repeatableCancellation.Cancel();
        }

        private async void StartDownload(string path, CancellationToken token) {
            // Sampled before the load starts, so a path already in the loader counts as preloaded
            // and will not fade in.
            _isPreloaded = _loader.IsLoaded(path);
            var result = await _loader.LoadAsync<TResource>(path, token);

            // A result that is not completed is treated as a failure, and the error event fires
            // only if the request is still current.
            if (result.IsCompleted) {
                if (!token.IsCancellationRequested) {
                    var texture = result.Result;
                    // Listeners see the view before it is sized, scaled and added as a child.
                    ViewLoaded(texture);
                    AddView(texture);
                }
                else {
                    // A view that arrives after its request was superseded or the node disposed is
                    // disposed here instead of shown.
                    result.Result.Dispose();
                }
            }
            else {
                if (!token.IsCancellationRequested) {
                    ViewLoadError(path);
                }
            }
        }

        private void AddView(IContentView view) {
            _view = view;

            // Bounds come first because ScaleView compares this node's rect with the content's
            // rect.
            SetBounds();
            ScaleView();

            AddChild(_view.Content);
            AnimateFade();
        }

        private void AnimateFade() {
            // Fades only when enabled in the constructor and the resource was not already in the
            // loader.
            if (_fadeAnimationEnabled && !_isPreloaded) {
                _view.Content.AddFadeAnimator(FramePulse).Start();
            }
        }

        private void SetBounds() {
            // A non-zero rect already on the node is kept; a size is derived only when the node
            // has none and has a parent.
            if (!BoundingRect.IsZero()) {
                return;
            }

            if (Parent == null) {
                return;
            }

            // Prefers the parent's rect. If that is empty the node takes the content's own rect,
            // so the following ScaleView finds the two equal and leaves the view unscaled.
            var shouldUseParentBoundingSize = !Parent.BoundingRect.IsEmpty();
            BoundingRect = shouldUseParentBoundingSize ? Parent.BoundingRect : _view.Content.BoundingRect;
        }

        private void ScaleView() {
            // Skips scaling when either rect is zero or both are already equal. Otherwise the
            // scale comes from StretchMode with StretchDirection.UpDown, using this node's size
            // and the content's size.
            if (!BoundingRect.IsZero() && !_view.Content.BoundingRect.IsZero() && !BoundingRect.Equals(_view.Content.BoundingRect)) {
                Vector2D scale;
                Stretch.CalculateScale(StretchMode, StretchDirection.UpDown, BoundingRect.Size(), _view.Content.BoundingRect.Size(), out scale);
                _view.Scale(scale);
            }
        }
    }
}
