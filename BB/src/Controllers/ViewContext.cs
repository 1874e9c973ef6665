/*
 * Shows content views inside one container node and returns each view's result as an
 * OperationResult. Modal shows take a one-slot semaphore so they run one at a time, while plain
 * shows skip it. LockAsync takes the same slot and returns a new context whose disposal releases
 * it. Each show stays registered on the shared NavigationStack while open and ends on the caller's
 * token or on this context's disposal. Child and locked contexts share the view, stack and
 * services but get their own semaphore and disposal token, so disposing a parent does not cancel
 * their shows.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using BB.Assets;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;

using Core;
using Core.Events;
using Core.UI;
using Core.Utils;

using EventStream;

using Monosyne.Scene.V3;

using XLog;

namespace BB.Controllers
{
    public class ViewContext : IViewContext, IDisposable, IViewContext<ContainerNode>
    {
        /// <summary>
        /// Derived tags read 'parentTag:number:Locked' or 'parentTag:number:Child', so a tag shows
        /// the chain of contexts it came from.
        /// </summary>
        private const string LockedTagFormat = "{0}:{1}:Locked";
        private const string ChildTagFormat = "{0}:{1}:Child";

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ViewContext));

        /// <summary>
        /// Shared by every instance; each automatic tag and each child or locked context takes the
        /// next value.
        /// </summary>
        private static int _counter;

        private readonly IEventStream _eventStream;
        private readonly IShowingBehaviorManager _showingBehaviorManager;
        private readonly NavigationStack _navigationStack;
        private readonly IThreadGuard _threadGuard;
        private readonly Action _disposeCallback;

        private readonly CancellationTokenSource _disposeCts;
        private readonly SemaphoreSlim _semaphore;

        public readonly string Tag;

        public ViewContext(ContainerNode view, NavigationStack navigationStack, IThreadGuard threadGuard,
            IEventStream eventStream, IShowingBehaviorManager showingBehaviorManager,
            string tag = default,
            Action disposeCallback = default)
        {
            View = view;
            _eventStream = eventStream;
            _showingBehaviorManager = showingBehaviorManager;
            _navigationStack = navigationStack;
            _threadGuard = threadGuard;
            _disposeCallback = disposeCallback;
            Tag = tag;
            _disposeCts = new CancellationTokenSource();
            _semaphore = new SemaphoreSlim(1);

            // With no tag given, the view's Id is used, or else the counter: a view with a null
            // Id, after two earlier increments, gets 'Tag->3'.
            if (string.IsNullOrEmpty(Tag))
            {
                Tag = view.Id != null ? $"ViewId->{view.Id}" : $"{nameof(Tag)}->{++_counter}";
            }
        }

        public ContainerNode View { get; }

        public async Task<OperationResult<T>> ShowModalAsync<T>(IContentViewWithResult<T> contentViewWithResult,
            CancellationToken cancellationToken, IShowingBehavior showingBehavior = default)
        {
            var contentName = contentViewWithResult.GetType().Name;
            Log.Info("ShowModal - " + contentName);
            _eventStream.SendAsync(GeneratedEvents.OPEN_VIEW(contentName, default, true));

            // Linking this context's disposal token with the caller's token lets either one cancel
            // both the wait and the show.
            var token = CancellationTokenSource.CreateLinkedTokenSource(_disposeCts.Token, cancellationToken).Token;
            // Lets finally release only a slot this call actually holds. A wait that was cancelled
            // must not release.
            var acquired = false;

            try
            {
                await _semaphore.WaitAsync(token);
                acquired = true;

                return await ShowInternalAsync(contentViewWithResult, token, showingBehavior);
            }
            catch (OperationCanceledException)
            {
                Log.Debug($"Showing modal {contentViewWithResult.GetType().Name} was cancelled");

                // Cancellation while waiting for the slot or while showing gives an empty result
                // instead of throwing.
                return new OperationResult<T>();
            }
            finally
            {
                if (acquired)
                {
                    _semaphore.Release();
                }
            }
        }

        public Task<OperationResult<T>> ShowAsync<T>(IContentViewWithResult<T> contentViewWithResult,
            CancellationToken cancellationToken, IShowingBehavior showingBehavior = default)
        {
            var contentName = contentViewWithResult.GetType().Name;
            Log.Info("Show - " + contentName);
            _eventStream.SendAsync(GeneratedEvents.OPEN_VIEW(contentViewWithResult.GetType().Name, default, false));

            var token = CancellationTokenSource.CreateLinkedTokenSource(_disposeCts.Token, cancellationToken).Token;

            // There is no semaphore here, so a plain show can run alongside a modal show or
            // another plain show.
            return ShowInternalAsync(contentViewWithResult, token, showingBehavior);
        }

        public async Task<IViewContext> LockAsync(CancellationToken cancellationToken = default)
        {
            if (_disposeCts.IsCancellationRequested)
            {
                throw new ObjectDisposedException(nameof(ViewContext));
            }

            // Waits with no token, so neither this context's disposal nor the caller's token can
            // end the wait.
            await _semaphore.WaitAsync(CancellationToken.None);

            // The returned context has its own semaphore. Only its disposal, through the callback,
            // frees this context's slot, so modal shows and further locks here wait until then.
            return new ViewContext(View, _navigationStack, _threadGuard, _eventStream, _showingBehaviorManager,
                string.Format(LockedTagFormat, Tag, ++_counter), () => _semaphore.Release());
        }

        public IViewContext CreateChild()
        {
            if (_disposeCts.IsCancellationRequested)
            {
                throw new ObjectDisposedException(nameof(ViewContext));
            }

            return new ViewContext(View, _navigationStack, _threadGuard, _eventStream, _showingBehaviorManager,
                string.Format(ChildTagFormat, Tag, ++_counter));
        }

        void IDisposable.Dispose()
        {
            // The cancelled token marks a context as disposed, so a second Dispose returns here
            // and the callback, with its lock release, runs once.
            if (_disposeCts.IsCancellationRequested)
            {
                return;
            }

            _disposeCallback?.Invoke();
            // Cancelling ends pending modal waits and shows in this context through the linked
            // tokens, and makes LockAsync and CreateChild throw ObjectDisposedException.
            _disposeCts.Cancel();
        }

        private async Task<OperationResult<T>> ShowInternalAsync<T>(IContentViewWithResult<T> contentViewWithResult,
            CancellationToken cancellationToken, IShowingBehavior showingBehavior)
        {
            // Checked before touching the view, so an already cancelled show leaves no trace on
            // the navigation stack or in the draw order.
            if (cancellationToken.IsCancellationRequested)
            {
                return new OperationResult<T>();
            }

            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Game, "");

            var maxDrawOrder = View.GetMaxChildDrawOrder();
            // Raises the content above every existing child but never lowers it: with the highest
            // child at 5 and the content at 2, the content becomes 6; content at 9 stays at 9.
            contentViewWithResult.Content.DrawOrder = Math.Max(contentViewWithResult.Content.DrawOrder, maxDrawOrder + 1);

            // Registering here makes this show the one CancelLast targets while it is newest;
            // finally unregisters it on every path.
            _navigationStack.Register(contentViewWithResult);

            try
            {
                var behavior = showingBehavior ?? ShowingBehaviors.Default;
                // The Closing subscription is made before Showing and the show step run, and the
                // token is passed along so that the wait can end on cancellation.
                var resultTask = TaskUtils.FromEvent<T>(
                    e => contentViewWithResult.Closing += e,
                    e => contentViewWithResult.Closing -= e,
                    cancellationToken);

                contentViewWithResult.Showing();

                OperationResult<T> result;

                // The handle from ShowAsync stays held until the result arrives, and it is
                // disposed before Hiding.
                using (await _showingBehaviorManager.ShowAsync(behavior, View, contentViewWithResult, cancellationToken)
                )
                {
                    contentViewWithResult.Showed();
                    result = await resultTask;
                }

                contentViewWithResult.Hiding();

                // If cancellation arrives after the result, the hide step is skipped, but Hid
                // still runs and the result is still returned.
                if (!cancellationToken.IsCancellationRequested)
                {
                    await _showingBehaviorManager.HideAsync(behavior, View, contentViewWithResult,
                        cancellationToken);
                }

                contentViewWithResult.Hid();

                return result;
            }
            catch (OperationCanceledException)
            {
                // Cancellation during the show steps or the wait returns an empty result, and the
                // remaining lifecycle calls are not made.
                return new OperationResult<T>();
            }
            finally
            {
                _navigationStack.Unregister(contentViewWithResult);
            }
        }
    }
}
