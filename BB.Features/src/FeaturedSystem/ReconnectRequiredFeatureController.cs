/*
 * Feature controller that shows a reconnect-required popup instead of a view and then ends the
 * session. It has no view, no lifecycle work and no preparation to wait for. When shown, it awaits
 * the popup command, raises CloseSession with a reconnect reason and interrupts itself.
 */
namespace BB.Features.FeaturedSystem{
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Features.ErrorHandling;
    using BB.Features.FeaturedSystem.Controller;
    using BB.Features.FeaturedSystem.Features.Content.Binding;
    using BB.Features.FeaturedSystem.Features.Model;
    using BB.Features.Session;
    using BB.ScreenTracking;

    public class ReconnectRequiredFeatureController : FeatureControllerBase
    {
        private readonly IShowReconnectRequiredPopupCommand _showPopupCommand;
        private readonly ISessionEventAggregator _eventAggregator;

        public ReconnectRequiredFeatureController(
            FeatureControllerParameters parameters,
            IComponentsBinder binder,
            IShowReconnectRequiredPopupCommand showPopupCommand,
            ISessionEventAggregator eventAggregator,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            IScreenTracker screenTracker,
            IActionsBinder actionsBinder,
            System.Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory) :
            base(
                parameters,
                binder,
                featureWorkflowProcessor,
                screenTracker,
                actionsBinder,
                bindingErrorHandlerFactory)
        {
            _eventAggregator = eventAggregator;
            _showPopupCommand = showPopupCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        protected override Task<bool> PrepareViewToShowAsync()
        {
            // Always ready to show, since there is no view to prepare.
            return Task.FromResult(true);
        }

        protected override async Task ShowViewAsync()
        {
            // Awaited with the controller's stop token; if the command faults or is cancelled, the
            // session close and Interrupt below do not run.
            await this._showPopupCommand.ExecuteAsync(this.ViewContext, this.StopToken);
            //Kick player out after window is closed
            this._eventAggregator.CloseSession.Raise(Reason.ReconnectRequested("Reconnect requested"));
            // Interrupt comes after the close event, once the popup has finished.
            this.Interrupt();
        }

        protected override IContentView GetView()
        {
            // No view is returned; the only UI comes from the popup command.
            return null;
        }
    }
}
