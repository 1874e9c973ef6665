/*
 * Registers the collection sharing controller, command, analytics and popup view with the
 * container so each can be resolved through its interface.
 */
using BB.Features.Composition.Infra;
using BB.Features.Sharing.Analytics;
using Ioc;

namespace BB.Features.Sharing
{
  class CollectionSharingModule : ICompositionModule
  {
    public void Load(Ioc.ContainerBuilder container)
    {
      container.RegisterController<CollectionSharingController>();
      container.Register<ICollectionSharingCommand, CollectionSharingCommand>();
      container.Register<ICollectionSharingAnalytics, CollectionSharingAnalytics>();

      container.RegisterContentView<ICollectionSharingPopup, CollectionSharingPopup>();
    }
  }
}
