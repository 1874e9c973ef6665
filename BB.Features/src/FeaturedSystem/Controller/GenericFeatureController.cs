/*
 * Supplies the framed variant of the feature controller. The base class drives the flow, while
 * this subclass creates an IFrameFeaturedPopup through the show-popup command without an overlay,
 * sets its title to the feature's display name, and lets every view pass validation. The showing
 * behavior is not overridden here and stays as the base class defines it.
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
    /// Framed popup titled with the feature's display name; it accepts any view.
    /// </summary>
    public class GenericFeatureController : GenericFeatureControllerBase
    {
        private readonly IShowPopupCommand _showPopupCommand;

        public GenericFeatureController(FeatureControllerParameters parameters, IComponentsBinder binder,
            IFeaturedViewProvider viewProvider, IShowPopupCommand showPopupCommand,
            IFeatureWorkflowProcessor featureWorkflowProcessor, IScreenTracker screenTracker,
            IActionsBinder actionsBinder,
            System.Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory) : base(
            parameters, binder, viewProvider, showPopupCommand, featureWorkflowProcessor, screenTracker,
            actionsBinder, bindingErrorHandlerFactory)
        {
            _showPopupCommand = showPopupCommand;
        }
        
        protected override async Task<OperationResult<IFeaturedPopup>> CreatePopupAsync(CancellationToken token)
        {
            // This is the same creation call as in the full-screen controller, apart from the
            // requested popup type, IFrameFeaturedPopup.
            var popup = await _showPopupCommand.CreatePopupAsync<IFrameFeaturedPopup, bool>(
                    ViewContext, token, OverlaySettings.NoOverlay);
            // The title is set only when creating the popup completed.
            if (popup.IsCompleted)
            {
                var result = popup.Result;
                // Feature is read from the base class at this point, so the title is the display
                // name as it stands when the popup is created.
                result.Title = Feature.DisplayName;
                return new OperationResult<IFeaturedPopup>(result);
            }
            
            // An empty result tells the base class that no popup was created.
            return new OperationResult<IFeaturedPopup>();
        }

        protected override bool ValidateView(IContentView view, FeatureModel feature)
        {
            // No check is made, so a view is never rejected here, unlike the full-screen
            // controller, which asks its validator.
            return true;
        }
    }
}
