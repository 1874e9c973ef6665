/*
 * Registers the friends panel: its data provider, its controller, its open command, a factory
 * delegate for that command, and a single shared InviteSettings.
 */
using System;
using BB.Features.Composition.Infra;
using BB.Features.InviteFriends;
using Ioc;
using ContainerExtensions = BB.Features.Composition.Infra.ContainerExtensions;

namespace BB.App.Panels.Side.Friends.Composition
{
    public class FriendsPanelModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            ContainerBuilderExtensions.Register<IFriendsDataProvider, FriendsDataProvider>(builder);
            
            ContainerExtensions.RegisterController<FriendsPanelController>(builder);
            
            ContainerBuilderExtensions.Register<IOpenFriendsPanelCommand, OpenFriendsPanelCommand>(builder);
            // Each call to the registered Func resolves IOpenFriendsPanelCommand again from the
            // captured resolver. This lets consumers defer creating the command until it is
            // needed.
            ContainerBuilderExtensions.RegisterDelegate(builder, resolver => new Func<IOpenFriendsPanelCommand>(() => resolver.Resolve<IOpenFriendsPanelCommand>()));
            // SingleInstance means every consumer receives the same InviteSettings object.
            ContainerBuilderExtensions.Register<InviteSettings>(builder).SingleInstance();
        }
    }
}
