/*
 * Loads a view on demand through a factory and adds it to a container, with one load outstanding
 * at a time: starting a load first unloads any earlier load or view. A cancellation token source
 * marks that a load was requested. Unload cancels it, detaches and disposes the view, and clears
 * the mark, so a factory result arriving after cancellation is disposed instead of shown. Dispose
 * unloads and forbids further loads.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Assets.Components
{
    public sealed class DynamicViewComponent<TView> : IDynamicViewComponent<TView>
        where TView : class, IContentView
    {
        private readonly Func<CancellationToken, Task<IOperationResult<TView>>> _viewFactory;
        private readonly ContainerNode _container;

        private CancellationTokenSource _loadRequestedTokenSource;
        private TView _view;
        private bool _disposed;

        public DynamicViewComponent(
            ContainerNode container,
            Func<CancellationToken, Task<IOperationResult<TView>>> viewFactory)
        {
            _container = container;
            _viewFactory = viewFactory;
        }

        /// <summary>
        /// True from the start of a load until Unload or a failed load clears the token source,
        /// including while the view is shown.
        /// </summary>
        public bool IsLoadingRequested => _loadRequestedTokenSource != null;

        public void BeginLoad(Action<TView> onViewLoadedAction = null)
        {
            ValidateStateBeforeLoading();

            LoadInternal(onViewLoadedAction);
        }

        public Task<TView> LoadAsync()
        {
            ValidateStateBeforeLoading();

            return LoadInternalAsync();
        }

        public void Unload()
        {
            if (!IsLoadingRequested)
                return;

            // Cancelling before dropping the source lets a load still awaiting the factory see the
            // request on the token it captured and dispose its result.
            _loadRequestedTokenSource.Cancel();
            _loadRequestedTokenSource.Dispose();
            _loadRequestedTokenSource = null;

            if (_view != null)
            {
                // Removal with ComponentRemoveMode.Dispose happens only when the view is attached;
                // the direct Dispose below runs in either case.
                if (_view.HasParent())
                {
                    _view.RemoveFromParent(ComponentRemoveMode.Dispose);
                }

                _view.Dispose();
                _view = default;
            }
        }

        public void Dispose()
        {
            Unload();
            // Set after Unload, so later BeginLoad or LoadAsync calls throw
            // ObjectDisposedException.
            _disposed = true;
        }

        private async void LoadInternal(Action<TView> onViewCreatedAction)
        {
            await LoadInternalAsync();

            // The callback runs only when _view is non-null after the await, so a failed or
            // cancelled load skips it.
            if (_view != null && onViewCreatedAction != null)
            {
                onViewCreatedAction(_view);
            }
        }

        private async Task<TView> LoadInternalAsync()
        {
            // Replaces the source; ValidateStateBeforeLoading has already unloaded any previous
            // one.
            _loadRequestedTokenSource = new CancellationTokenSource();
            CancellationToken token = _loadRequestedTokenSource.Token;

            var result = await _viewFactory(token);
            if (result.IsCompleted)
            {
                // The load was cancelled while the factory ran, so the finished view is disposed
                // instead of being added to the container.
                if (token.IsCancellationRequested)
                {
                    result.Result.Dispose();
                }
                else
                {
                    _view = result.Result;
                    _container.AddChild(_view);
                }
            }
            else if (!token.IsCancellationRequested)
            {
                _loadRequestedTokenSource.Dispose();
                _loadRequestedTokenSource = null;
            }

            // Null after a failed or cancelled load unless another load has set a view since.
            return _view;
        }

        private void ValidateStateBeforeLoading()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException($"{nameof(DynamicViewComponent<TView>)} already disposed");
            }

            if (IsLoadingRequested)
            {
                Unload();
            }
        }

        // These method will work only with DEV_BUILD conditional symbol
        // ReSharper disable once UnusedMember.Local
        [Conditional("DEV_BUILD")]
        private void ThrowLoadingAlreadyRequested()
        {
            throw new InvalidOperationException($"View {nameof(DynamicViewComponent<TView>)} loading already requested.");
        }
    }
}
