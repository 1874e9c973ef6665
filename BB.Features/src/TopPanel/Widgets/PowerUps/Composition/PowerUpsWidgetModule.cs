/*
 * Registers the power-ups widget's controller, view and view path resolver with the container so
 * the widget can be composed on demand.
 */
namespace BB.Features.TopPanel.Widgets.PowerUps.Composition
{
    using BB.Features.Composition.Infra;
    using BB.Features.TopPanel.Widgets.PowerUps.Views;
    using Ioc;

    internal class PowerUpsWidgetModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<PowerUpsWidgetController>();
            builder.Register<IPowerUpsWidgetView, PowerUpsWidgetView>()
                .ExternallyOwned();
            builder.Register<IPowerUpWidgetViewPathResolver, PowerUpWidgetViewPathResolver>();
        }
    }
}
