/*
 * Immutable pair of a controller and a view context for game-link handling.
 */
using BB.Controllers;

namespace BB.Features.FeaturedSystem.GameLinks.Models
{
    public class GameLinkContext
    {
        public readonly ControllerBase Controller;
        public readonly IViewContext ViewContext;

        public GameLinkContext(ControllerBase controller, IViewContext viewContext)
        {
            Controller = controller;
            ViewContext = viewContext;
        }
    }
}
