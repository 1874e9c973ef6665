/*
 * Handles a game link action under a controller and view context, returning a
 * LinkActionHandlingResult synchronously.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.Chef.Infrastructure;

public interface IChefLinkActionHandler
{
    LinkActionHandlingResult Handle(ControllerBase controller, GameLinkAction action, IViewContext viewContext);
}
