/*
 * Composition module that, when loaded into a ContainerBuilder, binds the friends communication
 * service interface to the map-tutorial implementation, with one instance per lifetime scope.
 */
using BB.App.Tutorial.Common.Friends.Bsn.Views;
using BB.App.Tutorial.Common.Friends.Communication;
using BB.Features.Composition.Infra;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.Tutorial;
using Ioc;
using Monosyne.Scene;

namespace BB.App.Tutorial.Common.Friends.Composition
{
    class MapFriendsTutorialModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<ISocialNetworkFriendsCommunicationService, MapFriendsTutorialCommunicationService>().InstancePerLifetimeScope();
        }
    }
}
