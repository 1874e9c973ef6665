/*
 * Drives the feature screen for a banned user. Preparing the view runs the base preparation and
 * then logs the user out before reporting ready; Continue does nothing, and stopping the
 * controller interrupts it after the base stop.
 */
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.ScreenTracking;
using BB.Commands;
using BB.App.Login;

namespace BB.App
{
    public class UserBanController : GenericFeatureController
    {
        private readonly ILogoutCommand _logoutCommand;

        public UserBanController(
            FeatureControllerParameters parameters,
            IComponentsBinder binder,
            IShowPopupCommand showPopupCommand,
            IFeaturedViewProvider viewProvider,
            ILogoutCommand logoutCommand,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            IScreenTracker screenTracker,
            IActionsBinder actionsBinder,
            System.Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory)
            : base(parameters, binder, viewProvider, showPopupCommand, featureWorkflowProcessor, screenTracker, actionsBinder, bindingErrorHandlerFactory)
        {
            _logoutCommand = logoutCommand;
        }

        /// <summary>
        /// Overrides the base Continue with no action.
        /// </summary>
        public override void Continue()
        {
        }

        protected override async System.Threading.Tasks.Task<bool> PrepareViewToShowAsync()
        {
            // The base preparation result is discarded; the method returns true once logout has
            // completed.
            await base.PrepareViewToShowAsync();
            await _logoutCommand.LogoutAsync();

            return true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            // Interrupt runs after the base stop.
            Interrupt();
        }
    }
}
