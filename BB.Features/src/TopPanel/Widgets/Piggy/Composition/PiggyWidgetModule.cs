/*
 * Registers the piggy widget's controller, view and view path resolver with the container builder;
 * the view registration is marked ExternallyOwned.
 */
using BB.Features.Composition.Infra;
using BB.Features.TopPanel.Widgets.Piggy.Views;
using Ioc;

namespace BB.Features.TopPanel.Widgets.Piggy.Composition
{
    internal class PiggyWidgetModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder.RegisterController<PiggyWidgetController>();
            builder.Register<IPiggyWidgetView, PiggyWidgetView>().ExternallyOwned();
            builder.Register<IPiggyWidgetViewPathResolver, PiggyWidgetViewPathResolver>();
        }
    }
}
