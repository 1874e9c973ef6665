/*
 * Shows the milestone info popup in a child of the controller's view context. It uses the
 * controller's stop token and a showing behaviour that ignores taps outside the popup.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.MapMilestones.Popups;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.MapMilestones.Commands {
    internal class OpenMapMilestoneInfoCommand : IOpenMapMilestoneInfoCommand {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IMapMilestoneResourcesPathResolver _pathResolver;

        public OpenMapMilestoneInfoCommand(IMapMilestoneResourcesPathResolver pathResolver,
            IShowPopupCommand showPopupCommand) {
            _showPopupCommand = showPopupCommand;
            _pathResolver = pathResolver;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext = null) {
            // Cancelling the controller's stop token also cancels the popup.
            var cancellationToken = controller.StopToken;

            var path = _pathResolver.GetMapMilestoneInfoPagePath();

            // The child context is disposed once the popup task ends, whether it completes, is
            // cancelled or throws.
            using (var childContext = controller.ViewContext.CreateChild()) {
                await _showPopupCommand
                    .CreateAndShowPopupAsync<IMapMilestoneInfoPopup, Unit>(path, childContext, cancellationToken,
                        showingBehavior: ShowingBehaviors.DefaultNoTapOutside);
            }
        }
    }
}
