/*
 * Registers the top panel's services. The decoration availability provider and the path resolver
 * get one instance per lifetime scope tagged "Authenticated", and the resolver also serves
 * ICheckpointAssetsPathProvider. The view is externally owned, and the widget registrations are
 * added to the same builder.
 */
using BB.Features.Composition.Infra;
using BB.Features.Resources.Dynamic;
using BB.Features.TopPanel.Views;
using BB.Features.TopPanel.Widgets.Composition;
using Ioc;

namespace BB.Features.TopPanel.Composition
{
  public class TopPanelModule: ICompositionModule
  {
    public void Load(ContainerBuilder builder)
    {
      builder.Register<ITopTimerDecorationAvailabilityProvider, TopTimerDecorationAvailabilityProvider>()
        .InstancePerMatchingLifetimeScope("Authenticated");
      builder.Register<ITopPanelViewPathResolver, TopPanelViewPathResolver>()
        .InstancePerMatchingLifetimeScope("Authenticated")
        .As<ICheckpointAssetsPathProvider>();
      builder.Register<ITopPanelView, TopPanelView>()
        .ExternallyOwned();
      new TopPanelWidgetsModule().Load(builder);
    }
  }
}
