/*
 * Opens the edit profile popup for a controller and view context, taking no cancellation token.
 */
namespace BB.Features.EditProfile
{
    using System.Threading.Tasks;
    using BB.Controllers;

    public interface IOpenEditProfilePopupCommand
    {
        Task ExecuteAsync(ControllerBase controller, IViewContext viewContext);
    }
}
