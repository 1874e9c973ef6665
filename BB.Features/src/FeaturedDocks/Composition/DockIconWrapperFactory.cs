/*
 * Builds dock icon wrappers. For each item it resolves from the IoC container a factory delegate
 * registered under the item's type as key, then invokes that delegate with the root node, the item
 * and the icon component.
 */
using System;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Composition
{
    internal class DockIconWrapperFactory : IDockIconWrapperFactory
    {
        private readonly IContainer _container;
        
        public DockIconWrapperFactory(IContainer container)
        {
            _container = container;
        }

        public IDockIconWrapper Create(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent)
        {
            // A new delegate is resolved on every call, so each item type needs its own keyed
            // registration.
            var factory = _container.ResolveKeyed<Func<ContainerNode, Item, IFeaturedDockIconComponent, IDockIconWrapper>>(item.Type);
            return factory(root, item, iconComponent);
        }
    }
}
