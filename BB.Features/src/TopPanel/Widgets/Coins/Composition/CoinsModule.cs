/*
 * Registers the coins widget's controller, view and view path resolver in the container. The view
 * is marked externally owned, which leaves its disposal outside the container.
 */
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Common.Event;
using BB.Features.Utils;
using Ioc;
using static BB.MonosyneExt.NodeExtensions;
using BB.Utils;

using static BB.Features.Composition.Infra.ContainerExtensions;

namespace BB.Features.TopPanel.Widgets.Coins.Composition
{
  internal class CoinsModule : ICompositionModule
  {
    public void Load(ContainerBuilder container)
    {
      // Adds a named-parameter resolution for ICountdown, keyed by "DailyBonusModule", to the
      // controller's registration.
      container.RegisterController<CoinsWidgetController>()
        .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(ICountdown), "DailyBonusModule");

      ContainerBuilderExtensions
        .Register<ICoinsWidgetView, CoinsWidgetView>(container)
        .ExternallyOwned();

      ContainerBuilderExtensions.Register<ICoinsWidgetViewPathResolver, CoinsWidgetViewPathResolver>(container);
    }
  }
}
