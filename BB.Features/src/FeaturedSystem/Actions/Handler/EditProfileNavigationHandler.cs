/*
 * Produces a deferred Interrupt link result that opens the edit profile popup for the given
 * controller. The viewContext defaults to null and is passed through unchanged, and nothing opens
 * until the returned delegate is invoked.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.EditProfile;

#pragma warning disable 649

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class EditProfileNavigationHandler : IEditProfileNavigationHandler
    {
        private readonly IOpenEditProfilePopupCommand _openEditProfilePopupCommand;

        public EditProfileNavigationHandler(IOpenEditProfilePopupCommand openEditProfilePopupCommand)
        {
            _openEditProfilePopupCommand = openEditProfilePopupCommand;
        }

        public LinkActionHandlingResult Navigate(Controllers.ControllerBase controller, Controllers.IViewContext viewContext = null)
        {
            return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, () =>
                     _openEditProfilePopupCommand.ExecuteAsync(controller, viewContext));
        }
    }
}
