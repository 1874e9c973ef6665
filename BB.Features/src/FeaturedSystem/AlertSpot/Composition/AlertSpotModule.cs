/*
 * Registers the alert-spot link-action handler in the container under its interface.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.AlertSpot.CustomActionHandlers;
using Ioc;

namespace BB.Features.FeaturedSystem.AlertSpot.Composition
{
    public class AlertSpotModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IAlertSpotLinkActionCustomHandler, AlertSpotLinkActionCustomHandler>();
        }
    }
}
