/*
 * Registers the credits widget's controller, its view and the resolver for the view's path into
 * the container, so the controller can be built with all three.
 */
namespace BB.Features.TopPanel.Widgets.Credits.Composition
{
    using BB.Features.Composition.Infra;
    using BB.Features.TopPanel.Widgets.Credits.Views;
    using BB.Features.Utils;
    using Ioc;

    internal class CreditsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // The controller's ICountdown dependency is resolved from the registration named
            // "DailyBonusModule".
            container.RegisterController<CreditsWidgetController>().WithResolveNamedParameter(typeof(ICountdown), "DailyBonusModule");
            // Externally owned, so the container never disposes the view; whoever creates it must
            // dispose it.
            container.Register<ICreditsWidgetView, CreditsWidgetView>().ExternallyOwned();
            container.Register<ICreditsWidgetViewPathResolver, CreditsWidgetViewPathResolver>();
        }
    }
}
