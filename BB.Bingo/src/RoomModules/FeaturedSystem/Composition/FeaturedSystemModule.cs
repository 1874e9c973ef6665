/*
 * Wires the featured-system module into the container. It registers a controller factory that
 * pairs the controller with its info provider, the controller itself, and the info provider both
 * as itself and as a module collector.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.FeaturedSystem.Common;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.FeaturedSystem.Composition
{
  internal class FeaturedSystemModule : ICompositionModule
  {
    public void Load(Ioc.ContainerBuilder container)
    {
      container
        .Register<IModuleControllerFactory, ModuleControllerFactory<
          FeaturedSystemModuleController, FeaturedSystemModuleInfoProvider>>();

      container
        .RegisterController<FeaturedSystemModuleController>();

      container
        .Register<FeaturedSystemModuleInfoProvider>()
        .AsSelf()
        .As<IModuleCollector>()
        .InstancePerMatchingLifetimeScope("Bingo");
    }
  }
}
