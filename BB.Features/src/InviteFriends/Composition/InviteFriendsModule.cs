/*
 * Registers the invite-friends feature with the container: its controllers, the provider and
 * facade, the view, path and feature-controller factories, and the popup content views.
 */
using BB.Execution;
using BB.Features.Communication.Friends.Dto;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.InviteFriends.Controllers;
using BB.Features.InviteFriends.Views;
using Ioc;

namespace BB.Features.InviteFriends.Composition
{
    internal class InviteFriendsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterController<FeaturedSystemInviteFriendsController>();
            container.RegisterController<RallyCongratulationsFeatureController>();
            
            // The concrete provider is registered for decorating and then wrapped by the cache
            // decorator. Resolving IInviteFriendsProvider therefore yields the caching wrapper
            // around InviteFriendsProvider, which requires the decorator registration to follow
            // this one.
            container.RegisterForDecorating<IInviteFriendsProvider, InviteFriendsProvider>();
            container.RegisterDecorator<IInviteFriendsProvider, InviteFriendsProviderCacheDecorator>();
            
            container.Register<IInviteFriendsFacade, InviteFriendsFacade>();
            
            // Two implementations are registered under the same IFeatureControllerFactory
            // interface, one for the invite popup and one for rally congratulations.
            container.Register<IFeatureControllerFactory, InviteFriendsFeatureControllerFactory>();
            container.Register<IFeatureControllerFactory, RallyCongratulationsFeatureControllerFactory>();
            
            container.Register<IInviteFriendsViewsFactory, InviteFriendsViewsFactory>();
            container.Register<IInviteFriendsPathResolver, InviteFriendsPathResolver>();
            
            container.RegisterContentView<FriendTemplateView>();
            container.RegisterContentView<IFeaturedSystemInviteFriendsPopup, FeaturedSystemInviteFriendsPopup>();
            container.RegisterContentView<IInviteFriendsPopup, InviteFriendsPopup>();
            container.RegisterContentView<IRallyCongratulationsPopup, RallyCongratulationsPopup>();
            
            container.RegisterController<InviteFriendsTabsController>();
            container.RegisterController<InviteTabController>();
            container.RegisterController<RallyTabController>();
            container.RegisterController<SearchTabController>();
        }
    }
}
