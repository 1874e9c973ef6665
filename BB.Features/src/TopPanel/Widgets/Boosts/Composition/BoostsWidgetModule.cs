/*
 * Puts the boosts badge into the container, so the controller can get its view and path resolver
 * through their interfaces.
 */
using BB.Features.Composition.Infra;
using BB.Features.TopPanel.Widgets.Boosts.Views;
using Ioc;

using static BB.Features.Composition.Infra.ContainerExtensions;
namespace BB.Features.TopPanel.Widgets.Boosts.Composition
{
  /// <summary>
  /// Registers the boosts widget controller, view and path resolver.
  /// </summary>
  internal class BoostsWidgetModule : ICompositionModule
  {
    public void Load(ContainerBuilder container)
    {
      container.RegisterController<BoostsWidgetController>();

      // ExternallyOwned means the container does not dispose the view; whatever owns it does.
      ContainerBuilderExtensions
        .Register<IBoostsWidgetView, BoostsWidgetView>(container)
        .ExternallyOwned();
      
      ContainerBuilderExtensions.Register<IBoostsWidgetViewPathResolver, BoostsWidgetViewPathResolver>(container);
    }
  }
}
