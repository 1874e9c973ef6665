/*
 * Registers the one-reward top-panel widget with the container: its controller, its view
 * implementation and the resolver for the view's path, each bound to its interface.
 */
using BB.Features.Composition.Infra;
using Ioc;
using BB.Features.TopPanel.Widgets.OneReward.Views;

namespace BB.Features.TopPanel.Widgets.OneReward.Composition
{
    internal class OneRewardWidgetModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            // Registered through RegisterController, unlike the view and the resolver.
            builder.RegisterController<OneRewardWidgetController>();
            // Externally owned, so the container does not dispose the view.
            builder.Register<IOneRewardWidgetView, OneRewardWidgetView>().ExternallyOwned();
            builder.Register<IOneRewardWidgetViewPathResolver, OneRewardWidgetViewPathResolver>();
        }
    }
}
