/*
 * Container registrations for the friends communication services. The tutorial-aware
 * implementation is registered for decorating, one instance per lifetime scope, and a decorator is
 * then layered over that same interface. A separate, undecorated binding serves the bingo social
 * network interface.
 */
using BB.Features.Bsn.Nfc.Tutorial;
using BB.Features.Composition.Infra;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Events;
using Ioc;

namespace BB.Features.Bsn.Nfc
{
    public class NewFriendsCenterMapTutorialModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder
                .RegisterForDecorating<ISocialNetworkFriendsCommunicationService, NewFriendsCenterTutorialCommunicationService>()
                .InstancePerLifetimeScope();

            // This must come after the RegisterForDecorating call above, which supplies the inner
            // service this decorator wraps.
            builder.RegisterDecorator<ISocialNetworkFriendsCommunicationService, BsnFriendsEventsCommunicationServiceDecorator>();

            builder.Register<IBingoSocialNetworkCommunicationService, SocialNetworkFriendsCommunicationService>()
                .InstancePerLifetimeScope();
        }
    }
}
