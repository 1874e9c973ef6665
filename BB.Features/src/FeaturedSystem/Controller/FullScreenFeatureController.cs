/*
 * Supplies the full-screen variant of the feature controller. The base class drives the flow,
 * while this subclass chooses the unscalable showing behavior, creates the popup through the
 * show-popup command without an overlay, and hands each view check to the injected validator. The
 * same command instance goes both to the base constructor and to a private field, so popup
 * creation here uses the command the base also holds.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Processing;
using BB.Features.FeaturedSystem.Views;
using BB.ScreenTracking;
using BB.UI.ShowingBehavior;
using Core;
using BB.Assets;

namespace BB.Features.FeaturedSystem.Controller
{
    /// <summary>
    /// Full-screen popup, shown without scaling, whose view must also pass the full-screen
    /// validator before it is shown.
    /// </summary>
    public class FullScreenFeatureController : GenericFeatureControllerBase
    {
        /// <summary>
        /// Consulted on each ValidateView call and its answer is returned unchanged, so a false
        /// result from it is the only way this controller rejects a view.
        /// </summary>
        private readonly IFullScreenPopupValidator _validator;
        private readonly IShowPopupCommand _showPopupCommand;

        public FullScreenFeatureController(FeatureControllerParameters parameters, IComponentsBinder binder,
            IFeaturedViewProvider viewProvider, IShowPopupCommand showPopupCommand,
            IFeatureWorkflowProcessor featureWorkflowProcessor, IFullScreenPopupValidator validator,
            IScreenTracker screenTracker, IActionsBinder actionsBinder,
            System.Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory) : base(
            parameters, binder, viewProvider, showPopupCommand, featureWorkflowProcessor, screenTracker,
            actionsBinder, bindingErrorHandlerFactory)
        {
            _validator = validator;
            _showPopupCommand = showPopupCommand;
        }

        protected override GenericShowingBehavior ShowingBehavior => ShowingBehaviors.Unscalable;

        /// <summary>
        /// An unfinished popup creation becomes an empty result, which makes the base class cancel.
        /// </summary>
        protected override async Task<OperationResult<IFeaturedPopup>> CreatePopupAsync(CancellationToken token)
        {
            // The command is asked for an IFullScreenFeaturedPopup with a bool type argument,
            // bound to ViewContext and the caller's token.
            var popup =
                await _showPopupCommand.CreatePopupAsync<IFullScreenFeaturedPopup, bool>(ViewContext, token,
                    OverlaySettings.NoOverlay);

            // Result is read only when IsCompleted is true, so an unfinished creation never
            // touches it.
            return popup.IsCompleted
                ? new OperationResult<IFeaturedPopup>(popup.Result)
                : new OperationResult<IFeaturedPopup>();
        }

        protected override bool ValidateView(IContentView view, FeatureModel feature)
        {
            return _validator.Validate(view, feature);
        }
    }
}
