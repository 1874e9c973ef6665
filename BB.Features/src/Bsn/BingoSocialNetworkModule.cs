/*
 * Registers the social network feature with the container: in-game notifications, invitation
 * counts, Facebook friend sync, and the new friends center with its requests, dialogs, join
 * tutorial, rally and tooltips. Load only adds registrations and resolves nothing. Views, popups
 * and tooltips are mostly marked ExternallyOwned, which leaves their disposal to the code that
 * resolves them. Every asset path provider is also exposed as ICheckpointAssetsPathProvider, so it
 * is found together with other modules' providers.
 */
using Ioc;
using BB.Features.Bsn.Invitations;
using BB.Features.Bsn.Nfc;
using BB.Features.Bsn.Nfc.Controllers;
using BB.Features.Bsn.Nfc.Models;
using BB.Features.Bsn.Nfc.Tutorial;
using BB.Features.Bsn.Nfc.Views;
using BB.Features.Bsn.Notifications;
using BB.Features.Bsn.Notifications.Communication;
using BB.Features.Bsn.Notifications.Infrastructure;
using BB.Features.Bsn.Notifications.Views;
using BB.Features.Bsn.Shared.Views;
using BB.Features.Bsn.SyncFbFriends;
using BB.Features.Bsn.SyncFbFriends.Infrastructure;
using BB.Features.Bsn.SyncFbFriends.Views;
using BB.Features.Composition.Infra;
using BB.Features.Resources.Dynamic;


namespace BB.Features.Bsn
{
	public class BingoSocialNetworkModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			// One instance per lifetime scope tagged Authenticated, so all consumers within a
			// logged-in session share the same notification state.
			builder.Register<IBsnNotificationsStateHolder, BsnNotificationsStateHolder>()
			       .InstancePerMatchingLifetimeScope("Authenticated");

			// Also exposed under the checkpoint path provider interface; without the As call, code
			// that gathers those providers would not see these assets.
			builder.Register<IBsnNotificationsPathResolver, BsnNotificationsPathResolver>()
			       .As<ICheckpointAssetsPathProvider>();
			builder.Register<IBsnSyncFriendsNotificationView, BsnSyncFriendsNotificationView>().ExternallyOwned();
			builder.Register<IBsnInvitationNotificationView, BsnInvitationNotificationView>().ExternallyOwned();
			builder.Register<IBsnFriendNotificationView, BsnFriendNotificationView>().ExternallyOwned();
			builder.Register<IBsnNotificationView, BsnNotificationView>().ExternallyOwned();
			builder.Register<IBsnNotificationUserInfoComponent, BsnNotificationUserInfoComponent>().ExternallyOwned();
			// Settings and the communication service use the container's default lifetime, not the
			// authenticated scope.
			builder.Register<IBsnNotificationsSettings, BsnNotificationsSettings>();
			builder.Register<IBsnNotificationsCommunicationService, BsnNotificationsCommunicationService>();
			builder.RegisterController<BsnNotificationController>();


			// Scoped like the notification state holder, so the invitation count is shared within
			// an authenticated scope.
			builder.Register<IInvitationsCountRepository, InvitationsCountRepository>()
			       .InstancePerMatchingLifetimeScope("Authenticated");

			builder.RegisterController<BsnFeatureController>();

			
			builder.Register<ISyncAllFbFriendsPopup, SyncAllFbFriendsPopup>().ExternallyOwned();
			builder.RegisterController<SyncAllFbFriendsPopupController>();

			
			// Second path provider of this module, following the same pattern as the notifications
			// resolver.
			builder.Register<ISyncFbFriendsPathProvider, SyncFbFriendsPathProvider>().As<ICheckpointAssetsPathProvider>();
			builder.Register<ISyncAllFbFriendsCommand, SyncAllFbFriendsCommand>();
			builder.RegisterController<SyncFbFriendsPopupController>();
			builder.Register<FriendToSyncView>().ExternallyOwned();
			builder.RegisterContentView<NewFriendsCenterSyncFbFriendTemplateView>().ExternallyOwned();
			builder.Register<SyncFbFriendsPopup>().ExternallyOwned();
			builder.Register<NewFriendCenterSyncFbFriendsPopup>().ExternallyOwned();

			
			// Sync of selected friends, separate from the sync-all command registered above.
			builder.Register<ISyncFbFriendsCommand, SyncFbFriendsCommand>();

			
			// Asset paths for the map gift tutorial, also collected as a checkpoint path provider.
			builder.Register<INewFriendsCenterMapGiftTutorialPathProvider, NewFriendsCenterMapGiftTutorialPathProvider>()
			       .As<ICheckpointAssetsPathProvider>();
			builder.Register<ISyncFbFriendsViewsFactory, SyncFbFriendsViewsFactory>();

			
			// Template views for the invitations list: element, separator, header, more-friends
			// and no-requests rows.
			builder.Register<NewFriendsCenterInvitationElementTemplateView>().ExternallyOwned();
			builder.Register<FriendsCenterInvitationSeparatorTemplateView>().ExternallyOwned();
			builder.Register<FriendsCenterInvitationHeaderTemplateView>().ExternallyOwned();
			builder.Register<FriendsCenterMoreFriendsTemplateView>().ExternallyOwned();
			builder.Register<FriendsCenterNoRequestsTemplateView>().ExternallyOwned();

			builder.Register<NewFriendsCenterSocialButtonTemplateView>().ExternallyOwned();

			
			// Controllers are registered through RegisterController; the views they drive are
			// registered separately below.
			builder.RegisterController<NewFriendsCenterController>();
			builder.RegisterController<MitzyTooltipController>();

			
			builder.Register<INewFriendsCenterView, NewFriendsCenterView>().ExternallyOwned();
			builder.RegisterContentView<NewFriendsCenterFriendTemplateView>();


			builder.RegisterController<NewFriendsCenterRequestsController>();
			builder.Register<INewFriendsCenterRequestsView, NewFriendsCenterRequestsView>().ExternallyOwned();
			builder.RegisterController<NewFriendsCenterRequestsPopupController>();


			// The invitation binding keeps the default lifetime, unlike the views around it.
			builder.Register<NewFriendsCenterInvitationDataViewBinding>();
			builder.Register<INewFriendsCenterFriendDialogView, NewFriendsCenterFriendDialogView>().ExternallyOwned();
			builder.Register<INewFriendsCenterJoinTooltip, NewFriendsCenterJoinTooltip>().ExternallyOwned();
			builder.RegisterController<NewFriendsCenterFriendDialogController>();
			builder.Register<IMiztyTooltipView, MiztyTooltipView>().ExternallyOwned();
			builder.Register<IMiztyTooltipContentView, MiztyTooltipContentView>().ExternallyOwned();

			
			// Join tutorial pieces: the controller, the factory that builds its steps, and its
			// tooltip view.
			builder.RegisterController<NewFriendsCenterJoinTutorialController>();
			builder.Register<NewFriendsCenterJoinTutorialStepsFactory>();
			builder.Register<INewFriendsCenterJoinTutorialTooltip, NewFriendsCenterJoinTutorialTooltip>().ExternallyOwned();


			// Fourth path provider, for the friends center's own assets.
			builder.Register<INewFriendsCenterPathProvider, NewFriendsCenterPathProvider>()
			       .As<ICheckpointAssetsPathProvider>();
			builder.Register<INewFriendsCenterViewsFactory, NewFriendsCenterViewsFactory>();


			builder.Register<INewFriendsCenterAddFriendsView, NewFriendsCenterAddFriendsView>().ExternallyOwned();
			builder.Register<INewFriendsCenterRallyFriendsPopup, NewFriendsCenterRallyFriendsPopup>().ExternallyOwned();
			builder.Register<IRallyInfoTooltip, RallyInfoTooltip>().ExternallyOwned();
			builder.RegisterContentView<NewFriendsCenterRallyFriendTemplateView>();

			builder.RegisterController<NewFriendsCenterAddFriendsController>();
			builder.RegisterController<NewFriendsCenterRallyController>();


			// Unlike most views here, the default banner is not marked ExternallyOwned.
			builder.Register<INewFriendsCenterDefaultBannerView, NewFriendsCenterDefaultBannerView>();

			// Both the button indication provider and the aggregated provider are ExternallyOwned,
			// like the views.
			builder.Register<INewFriendsCenterButtonIndicationProvider, InvitationsNewFriendsCenterButtonIndicationProvider>().ExternallyOwned();
			builder.Register<INewFriendCenterAggregatedIndicationProvider, NewFriendCenterAggregatedIndicationProvider>().ExternallyOwned();

			builder.Register<INewFriendsCenterLoadingBarView, NewFriendsCenterLoadingBarView>().ExternallyOwned();

			// The not-in-city popup and the join-friend tooltip follow the same ExternallyOwned
			// pattern.
			builder.Register<INfcFriendNotInCityPopup, NfcFriendNotInCityPopup>().ExternallyOwned();

			builder.Register<INewFriendsCenterJoinFriendTooltip, NewFriendsCenterJoinFriendTooltip>().ExternallyOwned();
		}
	}
}
