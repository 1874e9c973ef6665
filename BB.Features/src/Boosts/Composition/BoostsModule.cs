using BB.Features.Boosts.Models;
using BB.Features.Boosts.Views;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Controller;
using Ioc;
using Monosyne;

namespace BB.Features.Boosts.Composition {
  public class BoostsModule : ICompositionModule {
    public void Load(ContainerBuilder container) {
      // Repository and manager are each registered once per lifetime scope tagged "Authenticated",
      // so the manager drains the same repository that Collect fills within that scope.
      container.Register<BoostsRepository>().AsImplementedInterfaces().InstancePerMatchingLifetimeScope("Authenticated");
      
      // The IFramePulse constructor argument is supplied by a ResolvedParameter keyed "FramePulse"
      // instead of the default registration.
      container.Register<BoostsManager>().AsImplementedInterfaces().InstancePerMatchingLifetimeScope("Authenticated")
          .WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse"));

      container.Register<IFeatureControllerFactory, ActivateBoostControllerFactory>();
      container.RegisterController<ActivateBoostController>();
      container.RegisterContentView<IActivateBoostPopup, ActivateBoostPopup>();
    }
  }
}
