/*
 * Registers the social network notification module. The bootstrapper receives LoadAtBootstrap
 * wrapped in a ModuleSource for the notification controller registrations. The info provider, the
 * invite blocking repository and a decorator around the friends communication service are
 * registered immediately.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.RoomModules.Bsn.Common;
using BB.Bingo.Room.Modules.Common;
using BB.Features.Bsn.RoomFriendInviteBlocking;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Bsn
{
    public class BsnModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<BsnNotificationInfoProvider>>()
                .WithParameter(new TypedParameter(
                    typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // Registered AsSelf so it can be resolved by its concrete type, as the bootstrapper
            // and controller factory name it; within a "Bingo" scope the same instance also serves
            // as the collector.
            builder.Register<BsnNotificationInfoProvider>()
                .AsSelf()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IInviteBlockingRoomRepository, InviteBlockingRoomRepository>()
                .InstancePerMatchingLifetimeScope("Bingo");
            
            // Resolutions of the friends communication service come back wrapped in
            // BsnRoomFriendsCommunicationServiceDecorator.
            builder.RegisterDecorator<Features.SocialNetwork.Friends.Communication.ISocialNetworkFriendsCommunicationService, BsnRoomFriendsCommunicationServiceDecorator>();
        }

        private static void LoadAtBootstrap(Ioc.ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<BsnNotificationModuleController, BsnNotificationInfoProvider>>();
            builder.RegisterController<BsnNotificationModuleController>();
        }
    }
}
