/*
 * Wires the social-network feature into the IoC container. It registers Facebook login and
 * permission services, the listener that reacts to restricted Facebook use, the friends services
 * with their event plumbing, and the data-processing settings and command. Several registrations
 * share one instance per scope tagged Authenticated, while the social network and the Facebook
 * event aggregator are single instances for the whole container.
 */
using BB.Features.Bsn;
using BB.Features.Composition.Infra;
using BB.Features.SocialNetwork.CcpaDataProcessing;
using BB.Features.SocialNetwork.Communication;
using BB.Features.SocialNetwork.Facebook;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.Utils.ControllerInitializer;
using BB.SocialNetwork;
using Ioc;

namespace BB.Features.SocialNetwork.Composition
{
  public class SocialNetworkModule : ICompositionModule
  {
    public void Load(ContainerBuilder container)
    {
      container.Register<FacebookLoginPermissionsStrategy>();
      container.Register<IFacebookLimitedChecker, UnlimitedFacebookLimitedChecker>();
      // One FacebookSocialNetwork object serves both ISocialNetwork and IFacebookFeedpost and
      // lives as long as the container, so any state it keeps is shared by both uses.
      container
        .Register<ISocialNetwork, FacebookSocialNetwork>()
        .As<IFacebookFeedpost>()
        .SingleInstance();
      container.Register<ICheckSocialNetworkPermissionCommand, CheckSocialNetworkPermissionCommand>();
      container.Register<IUpdatePermissionsApi, UpdatePermissionsApi>();
      // The resolver is cached per Authenticated scope: all resolves in that scope share one
      // instance, and the next scope builds a new one.
      container.Register<IFacebookPictureUriResolver, FacebookPictureUriResolver>().InstancePerMatchingLifetimeScope("Authenticated");
      
      // facebook event listener
      container.RegisterController<FacebookEventListenerController>();
      // The initializer goes under IAuthScopeControllerInitializer. When invoked, it attaches the
      // listener controller registered on the line above.
      container.Register<IAuthScopeControllerInitializer, FacebookEventListenerAuthScopeControllerInitializer>();
      // LimitedFacebookProxy and FacebookEventListenerController both take the aggregator by
      // constructor. With one container-wide instance, an event raised by the proxy reaches the
      // listener's subscription.
      container.Register<FacebookEventAggregator>().SingleInstance();

      // Friends
      container.Register<IBingoSocialNetworkSettings, BingoSocialNetworkSettings>().InstancePerMatchingLifetimeScope("Authenticated");
      container.Register<ISocialNetworkFriendsCenterApi, SocialNetworkFriendsCenterApi>();
      container.Register<ISocialNetworkSyncFriendsApi, SocialNetworkSyncFriendsApi>();
      container.Register<ISocialNetworkFriendsDataConverter, SocialNetworkFriendsDataConverter>();
      container.Register<IOpenSocialUserInventoryCommand, OpenSocialUserInventoryCommand>();
      container.Register<IBingoSocialRelationsAnalytics, BingoSocialRelationsAnalytics>();
      // The base service is registered for decorating, so the decorator registered next wraps it.
      // Resolving ISocialNetworkFriendsCommunicationService then yields
      // BsnFriendsEventsCommunicationServiceDecorator around
      // SocialNetworkFriendsCommunicationService.
      container.RegisterForDecorating<ISocialNetworkFriendsCommunicationService, SocialNetworkFriendsCommunicationService>();
      container.RegisterDecorator<ISocialNetworkFriendsCommunicationService, BsnFriendsEventsCommunicationServiceDecorator>();
      // A single dispatcher per Authenticated scope answers both IBsnFriendsEventDispatcher and
      // IBsnFriendsEventProducer, so what is produced through one interface is dispatched by the
      // same object.
      container.Register<BsnFriendsEventDispatcher>().As<IBsnFriendsEventDispatcher>().As<IBsnFriendsEventProducer>()
        .InstancePerMatchingLifetimeScope("Authenticated");
      container.Register<INewFriendsCenterUserNameResolver, NewFriendsCenterUserNameResolver>();
      // Kept per Authenticated scope, so all resolves in that scope share one instance.
      container.Register<INewFriendsCenterMessagesCommunicationService, NewFriendsCenterMessagesCommunicationService>()
        .InstancePerMatchingLifetimeScope("Authenticated");

      // CCPA data processing
      container.Register<IFacebookCcpaDataProcessingSettings, FacebookCcpaDataProcessingSettings>();
      // The command depends on the settings registered just above and on IFacebook.
      container.Register<IUpdateFacebookCcpaDataProcessingOptionsCommand, UpdateFacebookCcpaDataProcessingOptionsCommand>();
    }
  }
}
