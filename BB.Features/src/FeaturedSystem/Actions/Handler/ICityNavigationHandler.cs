/*
 * Handles city navigation link actions for a controller, to either a concrete city or a dynamic
 * one, and returns a LinkActionHandlingResult.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler
{
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Actions.Model;

    public interface ICityNavigationHandler
    {
        LinkActionHandlingResult NavigateToConcreteCity(ControllerBase controller, GameLinkAction action);
        LinkActionHandlingResult NavigateToDynamicCity(ControllerBase controller, GameLinkAction action);
    }
}
