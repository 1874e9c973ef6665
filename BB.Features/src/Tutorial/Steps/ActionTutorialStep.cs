using System;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Tutorial.Steps
{
    public class ActionTutorialStep<TContext> : AbstractTutorialStep<TContext>
        where TContext : ITutorialStepsContext
    {
        private readonly Func<TContext, Task> _action;

        public ActionTutorialStep(TutorialStepId id, Func<TContext, Task> action) : base(id)
        {
            _action = action;
        }

        /// <summary>
        /// Registers a cancellable on the navigation stack for the duration of the action. If the
        /// action throws, the cancellable is still unregistered.
        /// </summary>
        public override async Task ExecuteAsync(TContext context)
        {
            var cancellable = new ActionCancellable(() => CancelResult.UserCancelled);
            context.Navigation.Register(cancellable);
            try
            {
                await _action.Invoke(context);
            }
            finally
            {
                context.Navigation.Unregister(cancellable);
            }
        }
    }
}
