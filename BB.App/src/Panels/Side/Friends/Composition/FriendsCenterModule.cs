/*
 * Registers the friends center with the container. It adds four dialog and center controllers and
 * their views, plus templates, a data binding, path provider, views factory, open command and
 * frame view factory. Most views and templates are marked ExternallyOwned; the requests component
 * and the invitation data binding are not. The path provider is registered under two interfaces
 * and shares one instance per lifetime scope tagged "Authenticated".
 */
using BB.App.Panels.Side.Friends.FriendsCenter;
using BB.App.Panels.Side.Friends.FriendsCenter.Models;
using BB.App.Panels.Side.Friends.FriendsCenter.Views;
using BB.Features.Composition.Infra;
using BB.Features.Resources.Dynamic;
using BB.Features.User.Avatar.Views;
using Ioc;
using ContainerExtensions = BB.Features.Composition.Infra.ContainerExtensions;

namespace BB.App.Panels.Side.Friends.Composition
{
    public class FriendsCenterModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            // Controllers go through the composition helper rather than a plain Register call.
            ContainerExtensions.RegisterController<FriendsCenterController>(builder);
            ContainerExtensions.RegisterController<FriendsCenterRequestsController>(builder);
            ContainerExtensions.RegisterController<FriendDialogController>(builder);
            ContainerExtensions.RegisterController<MitzyDialogController>(builder);

            ContainerBuilderExtensions.Register<IFriendsCenterView, FriendsCenterView>(builder).ExternallyOwned();
            ContainerBuilderExtensions.Register<IFriendsCenterRequestsComponent, FriendsCenterRequestsComponent>(builder);
            // Registered by concrete type only, so it is resolved as
            // FriendsCenterListTemplateView.
            ContainerBuilderExtensions.Register<FriendsCenterListTemplateView>(builder).ExternallyOwned();
            ContainerBuilderExtensions.Register<IFriendDialogView, FriendDialogView>(builder).ExternallyOwned();
            ContainerBuilderExtensions.Register<IMitzyDialogView, MitzyDialogView>(builder).ExternallyOwned();
            ContainerBuilderExtensions.Register<FriendsCenterInvitationElementTemplateView>(builder).ExternallyOwned();
            ContainerBuilderExtensions.Register<FriendsCenterInvitationDataViewBinding>(builder);

            // Also exposed as ICheckpointAssetsPathProvider, so both interfaces resolve to the
            // same instance within a matching "Authenticated" scope.
            ContainerBuilderExtensions.Register<IFriendsCenterPathProvider, FriendsCenterPathProvider>(builder).As<ICheckpointAssetsPathProvider>().InstancePerMatchingLifetimeScope("Authenticated");

            ContainerBuilderExtensions.Register<IFriendsCenterViewsFactory, FriendsCenterViewsFactory>(builder);
            ContainerBuilderExtensions.Register<IOpenFriendsCenterCommand, OpenFriendsCenterCommand>(builder);
            ContainerBuilderExtensions.Register<IDefaultFrameViewFactory, DefaultFrameViewFactory>(builder);
        }
    }
}
