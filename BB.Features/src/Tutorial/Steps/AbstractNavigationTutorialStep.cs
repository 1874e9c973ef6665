/*
 * Wraps a tutorial step so that, while its body runs, the navigation stack holds a cancellable
 * that answers Prevented to every cancel request. With AlwaysOnTop set, that cancellable is moved
 * back to the top each time the stack raises Updated. Subclasses supply the body through
 * ExecuteInternalAsync, which ExecuteAsync awaits between registering and unregistering.
 */
using BB.Controllers;
using System.Threading.Tasks;

namespace BB.Features.Tutorial.Steps
{
    /// <summary>
    /// Implements tutorial step which behavior can depend on current navigation stack.
    /// </summary>
    /// <typeparam name="TContext"></typeparam>
    public abstract class AbstractNavigationTutorialStep<TContext> : AbstractTutorialStep<TContext>
        where TContext : ITutorialStepsContext
    {
        private readonly NavigationParams _navigationParams;

        protected AbstractNavigationTutorialStep(TutorialStepId id, NavigationParams navigationParams) : base(id)
        {
            _navigationParams = navigationParams;
        }

        /// <summary>
        /// Sealed so navigation blocking always wraps the inner step. If ExecuteInternalAsync
        /// throws, the cancellable is still unregistered.
        /// </summary>
        public sealed override async Task ExecuteAsync(TContext context)
        {
            ICancallable cancellable = null;
            System.Action updateAction = null;

            if (_navigationParams.BlockNavigation)
            {
                // Returning Prevented for each request is what refuses navigation through the
                // stack while this step runs; the empty string is only the cancellable's label
                // argument.
                cancellable = new ActionCancellable(() => CancelResult.Prevented, "");
                context.Navigation.Register(cancellable);

                if (_navigationParams.AlwaysOnTop)
                {
                    // The handler detaches itself while it unregisters and re-registers the
                    // cancellable, so any Updated raised by those two calls cannot re-enter it,
                    // and then re-attaches.
                    updateAction = () =>
                    {
                        context.Navigation.Updated -= updateAction;
                        context.Navigation.Unregister(cancellable);
                        context.Navigation.Register(cancellable);
                        context.Navigation.Updated += updateAction;
                    };
                    context.Navigation.Updated += updateAction;
                }
            }

            try
            {
                await ExecuteInternalAsync(context);
            }
            finally
            {
                // Cleanup checks the same flags as setup, so it undoes exactly what was
                // registered, and the handler is detached before the cancellable it moves is
                // removed.
                if (_navigationParams.BlockNavigation)
                {
                    if (_navigationParams.AlwaysOnTop)
                        context.Navigation.Updated -= updateAction;

                    context.Navigation.Unregister(cancellable);
                }
            }
        }

        protected abstract Task ExecuteInternalAsync(TContext context);
    }
}
