/*
 * Registers the second chance feature: one processor per authenticated scope, the popup controller
 * with the platform frame pulse passed in, the purchase popup view and a factory for its
 * controller.
 */
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.SecondChance.FS;
using BB.Features.SecondChance.View;
using Ioc;
using Monosyne;

namespace BB.Features.SecondChance.Composition
{
    public class SecondChanceModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // Exposed through every interface it implements, so dispatcher and producer resolve to
            // the same instance for each authenticated scope.
            container
                .Register<SecondChanceProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);

            // The IFramePulse constructor argument comes from the registration keyed by
            // PlatformContainerKeys.FramePulse rather than from plain type resolution.
            container
                .RegisterController<SecondChancePopupController>()
                .WithParameter(new ResolvedParameter(typeof(IFramePulse), PlatformContainerKeys.FramePulse));

            container.RegisterContentView<ISecondChancePurchasePopup, SecondChancePurchasePopup>();

            // Exposed only as IFeatureControllerFactory, so it is reached through that interface.
            container.Register<IFeatureControllerFactory, SecondChancePopupControllerFactory>();
        }
    }
}
