/*
 * Registers the gems-cards reward view types. The view is registered as externally owned. One
 * update processor per Authenticated scope is exposed as both dispatcher and producer, so code
 * that gives amounts and code that listens share the same event.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.GemsCards.Composition
{
  public class GemsCardsFeatureModule : ICompositionModule
  {
    public void Load(ContainerBuilder builder)
    {
      builder.Register<IGemsCardsRewardsViewFactory, GemsCardsRewardsViewFactory>();
      builder.Register<IGemsCardsRewardsView, GemsCardsRewardsView>().ExternallyOwned();
      builder.Register<GemsCardsItemsRewardsUpdateProcessor>()
        .As<IGemsCardsItemsRewardsEventDispatcher>()
        .As<IGemsCardsItemsRewardsEventProducer>()
        .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
    }
  }
}
