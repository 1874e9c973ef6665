/*
 * Swallows back presses while the inner step runs, by registering a cancellable on the navigation
 * stack whose handler always reports Handled. With alwaysOnTop set, it also listens for stack
 * updates and re-registers the cancellable after each one. This makes the cancellable the most
 * recent registration again.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
    /// <summary>
    /// Registers back cancel interaction on navigation stack which intercepts back presses while the step is executed.
    /// </summary>
    public class SaveUpTutorialNavigationStepDecorator : ISaveUpTutorialStep
    {
        private readonly NavigationStack _navigationStack;
        private readonly ISaveUpTutorialStep _innerStep;
        private readonly bool _alwaysOnTop;

        public SaveUpTutorialNavigationStepDecorator(NavigationStack navigationStack, ISaveUpTutorialStep innerStep, bool alwaysOnTop)
        {
            _navigationStack = navigationStack;
            _innerStep = innerStep;
            _alwaysOnTop = alwaysOnTop;
        }

        public async Task<SaveUpTutorialStepResult> ExecuteAsync(CancellationToken cancellationToken)
        {
            ActionCancellable cancellable = new ActionCancellable(OnNavigationPopAction, "");

            _navigationStack.Register(cancellable);

            if (_alwaysOnTop)
            {
                _navigationStack.Updated += OnNavigationStackUpdated;
            }

            // The cancellable stays registered for the whole inner step and is removed after it
            // returns. The update listener is removed first.
            var innerStepResult = await _innerStep.ExecuteAsync(cancellationToken);

            if (_alwaysOnTop)
            {
                _navigationStack.Updated -= OnNavigationStackUpdated;
            }

            _navigationStack.Unregister(cancellable);

            return innerStepResult;

            // Returning Handled marks each back press as dealt with, without doing anything else.
            CancelResult OnNavigationPopAction()
            {
                return CancelResult.Handled;
            }

            void OnNavigationStackUpdated()
            {
                // The handler detaches itself before changing the stack, so any Updated raised by
                // its own Unregister and Register calls does not re-enter it. It reattaches
                // afterwards.
                _navigationStack.Updated -= OnNavigationStackUpdated;
                _navigationStack.Unregister(cancellable);

                _navigationStack.Register(cancellable);
                _navigationStack.Updated += OnNavigationStackUpdated;
            }
        }
    }
}
