/*
 * Dispatches a client-method action to the first injected handler whose CanHandle accepts the
 * action's method type. On a match, the handler's work is handed to the feature context through
 * InterruptAndContinueWithTask. With no match, it logs a warning and lets the context continue.
 * Either way the method itself returns an already-completed task.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using System;
    using System.Threading.Tasks;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.FeaturedSystem.Features;
    using XLog;

    public class ClientMethodActionHandler : ActionHandlerBase<ClientMethodAction>
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger("ClientMethodAction");

        private readonly IClientMethodHandler[] _clientMethodHandlers;

        public ClientMethodActionHandler(IClientMethodHandler[] clientMethodHandlers) : base(ActionType.ClientMethod)
        {
            _clientMethodHandlers = clientMethodHandlers;
        }

        protected override Task OnHandleActionAsync(ClientMethodAction action, IFeatureContext context)
        {
            // Handlers are tried in array order, so if two accept the same method type only the
            // earlier one ever runs.
            foreach (IClientMethodHandler methodHandler in _clientMethodHandlers)
            {
                if (methodHandler.CanHandle(action.MethodData.Type))
                {
                    // Controller and view context are copied to locals so the deferred lambda uses
                    // the values present at dispatch time.
                    var sourceController = context.SourceController;
                    var viewContext = context.ViewContext;
                    context.InterruptAndContinueWithTask(() => methodHandler.HandleAsync(action, sourceController, viewContext));
                    return Task.CompletedTask;
                }
            }
            Log.Warn($"Method{action.MethodData.Type} is not handled");
            context.Continue();
            return Task.CompletedTask;
        }
    }
}
