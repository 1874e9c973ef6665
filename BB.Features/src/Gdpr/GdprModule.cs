/*
 * Registers the GDPR types with the container. Settings get one instance per lifetime scope tagged
 * Authenticated, so the CheckWasPerformed flag lasts as long as that scope. The other four
 * registrations set no lifetime here.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Gdpr
{
    public class GdprModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IGdprSettings, GdprSettings>().InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            container.Register<ICheckGdprCommand, CheckGdprCommand>();
            container.Register<IOpenGdprConsentCommand, OpenGdprPopupThroughOneRewardCommand>();
            container.Register<IGdprService, GdprService>();
            container.Register<IOpenGdprConsentApi, OpenGdprConsentApi>();
        }
    }
}
