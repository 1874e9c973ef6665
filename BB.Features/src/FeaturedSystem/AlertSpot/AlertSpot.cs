/*
 * Pairs an alert spot's component facade with its content view; both are fixed at construction.
 */
using BB.Assets;

namespace BB.Features.FeaturedSystem.AlertSpot
{
    public class AlertSpot
    {
        public readonly IAlertSpotComponentFacade Facade;
        public readonly IContentView View;

        public AlertSpot(IAlertSpotComponentFacade facade, IContentView view)
        {
            Facade = facade;
            View = view;
        }
    }
}
