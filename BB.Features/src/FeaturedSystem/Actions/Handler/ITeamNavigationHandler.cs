/*
 * Handles team navigation for a controller and returns a LinkActionHandlingResult.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler
{
    using BB.Controllers;

    public interface ITeamNavigationHandler
    {
        LinkActionHandlingResult Navigate(ControllerBase controller);
    }
}
