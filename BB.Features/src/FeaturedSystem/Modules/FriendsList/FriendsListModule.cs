/*
 * Registers the friends-list binder and factory in the container under the general
 * IComponentBinder and IComponentFactory interfaces. The module holds no state, so Load only adds
 * these two registrations to the builder it is given.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.FriendsList.Components;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.FriendsList
{
    internal class FriendsListModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IComponentBinder, FriendsListComponentBinder>();
            container.Register<IComponentFactory, FriendsListComponentFactory>();
        }
    }
}
