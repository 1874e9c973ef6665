/*
 * Registers the NfcPlayingFriends feature with the container in two stages. Load runs at once and
 * registers two things: a module bootstrapper keyed to the info provider, and the info provider
 * itself. LoadAtBootstrap is not called here. It is wrapped in a ModuleSource and given to that
 * bootstrapper as its ICompositionModule parameter, so the controller, its factory and the path,
 * views, communication and API services are registered only when the bootstrapper runs it.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.NfcPlayingFriends.Common;
using BB.Bingo.RoomModules.NfcPlayingFriends.Common.Communication;
using BB.Bingo.RoomModules.NfcPlayingFriends.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.NfcPlayingFriends
{
    public class NfcPlayingFriendsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<INfcPlayingFriendsInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // One class serves as both INfcPlayingFriendsInfoProvider and IModuleCollector, and
            // its lifetime is tied to the scope tagged "Bingo".
            builder.Register<INfcPlayingFriendsInfoProvider, NfcPlayingFriendsInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.RegisterController<NfcPlayingFriendsNotificationController>();
            builder.Register<
                IModuleControllerFactory,
                ModuleControllerFactory<NfcPlayingFriendsNotificationController, INfcPlayingFriendsInfoProvider>
            >();

            builder.Register<INfcPlayingFriendsPathResolver, NfcPlayingFriendsPathResolver>();
            builder.Register<INfcPlayingFriendsViewsFactory, NfcPlayingFriendsViewsFactory>();
            builder.Register<INfcPlayingFriendsCommunicationService, NfcPlayingFriendsCommunicationService>();
            builder.Register<INfcJoinFriendNotificationView, NfcJoinFriendNotificationView>().ExternallyOwned();
            builder.Register<INfcPlayingFriendsApi, NfcPlayingFriendsApi>();
        }
    }
}
