/*
 * Opens the passport on an initial tab for a controller; the view context is optional and defaults
 * to null.
 */
namespace BB.Features.Passport.Commands
{
    using BB.Controllers;
    using BB.Features.Passport.Tabs;
    using System.Threading.Tasks;

    public interface IOpenPassportCommand
    {
        Task ExecuteAsync(ControllerBase controller, PassportTab initialTab, IViewContext viewContext = null);
    }
}
