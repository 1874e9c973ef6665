/*
 * Registers in the container the services behind the signed-in user: profile sync and settings
 * storage, avatar and frame views, inventory update processors and event dispatchers, level info,
 * account data, and the copy-ID screen. Load only adds registrations and resolves nothing. Most
 * services are tied to the lifetime scope tagged "Authenticated", so one instance lives per
 * signed-in session and they can only be resolved inside that scope. Several classes are exposed
 * under more than one interface, so different consumers share the same instance and its state.
 */
using BB.Features.Chat.Emoticons;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.User.Model;
using BB.Features.Composition.Infra;
using BB.Features.Map;
using BB.Features.Settings;
using BB.Features.Storage;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.User.CopyBingoId;
using BB.Features.User.CopyBingoId.Views;
using BB.Features.User.Inventory;
using BB.Features.User.Inventory.Achievements;
using BB.Features.User.Inventory.CityTicket;
using BB.Features.User.Inventory.CitiesCompleted;
using BB.Features.User.Inventory.Coins;
using BB.Features.User.Inventory.Collections;
using BB.Features.User.Inventory.Credits;
using BB.Features.User.Inventory.Daubers;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Inventory.Frames;
using BB.Features.User.Inventory.Levels;
using BB.Features.User.Inventory.PowerUps;
using BB.Features.User.Inventory.Subscriptions;
using BB.Features.User.Inventory.Tournaments;
using BB.Features.CityFreeRounds;
using Core.Settings;
using Ioc;
using BB.Features.User.Communication;

namespace BB.Features.User.Composition
{
    /// <summary>
    /// Registers the user profile, avatar, inventory processor and copy-ID services.
    /// </summary>
    internal class UserModule : ICompositionModule
    {
        /// <summary>
        /// Format string with two placeholders, passed to UserProfileSettings as its string
        /// constructor argument.
        /// </summary>
        private const string UserProfilePropertyFormat = "UserProfile_{0}_{1}";

        /// <summary>
        /// Each call adds one registration. Services with no lifetime clause use the container's
        /// default lifetime instead of the Authenticated scope, so they can also be resolved
        /// outside it.
        /// </summary>
        public void Load(ContainerBuilder container)
        {
            // The profile communication service, data converter and sync command use the default
            // lifetime, unlike the settings registrations that follow.
            container.Register<IUserProfileCommunicationService, UserProfileCommunicationService>();
            container.Register<IUserProfileDataConverter, UserProfileDataConverter>();
            container.Register<ISyncUserProfileCommand, SyncUserProfileCommand>();

            // Keyed so that only UserSettingsProvider receives this encrypted storage. Other
            // IKeyValueStorage consumers do not get it.
            container.Register<IKeyValueStorage, EncryptedKeyValueStorage>()
                .InstancePerMatchingLifetimeScope("Authenticated")
                .Keyed("UserSettingsProvider");

            // The ResolvedParameter uses the key above to select that storage.
            container.Register<UserSettingsProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated")
                .WithParameter(new ResolvedParameter(typeof(IKeyValueStorage), "UserSettingsProvider"));

            // TypedParameter matches the constructor argument by its type, string. The format
            // keeps two placeholders, so formatting it with "a" and "b" gives "UserProfile_a_b".
            container.Register<IUserProfileSettings, UserProfileSettings>()
                .WithParameter(new TypedParameter(typeof(string), UserProfilePropertyFormat))
                .InstancePerMatchingLifetimeScope("Authenticated");

            // The avatar factories hold no scope clause, so each uses the default lifetime.
            container.Register<IRemoteAvatarViewFactory, RemoteAvatarViewFactory>();
            container.Register<IWebAvatarViewFactory, WebAvatarViewFactory>();
            container.Register<IUserAvatarViewModelFactory, UserAvatarViewModelFactory>();
            container.Register<IUserAvatarViewFactory, UserAvatarViewFactory>();

            // Views go through RegisterContentView rather than the plain Register call.
            container.RegisterContentView<IDefaultFrameView, DefaultFrameView>();

            container.RegisterContentView<IGuestAvatarView, GuestAvatarView>();
            container.RegisterContentView<IUserAvatarSocialIndicationView, UserAvatarSocialIndicationView>();

            // Processors and dispatchers are registered once per Authenticated scope with
            // AsImplementedInterfaces. This way the dispatcher and producer interfaces share one
            // instance, and events raised through one reach subscribers on the other.
            container.Register<CoinsUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Daily coins get their own processor, separate from the coins processor above. Each
            // is one instance per Authenticated scope.
            container.Register<DailyCoinsUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<PowerUpsUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // The validator is exposed only as IPowerUpsValidator, not through
            // AsImplementedInterfaces like the processors around it.
            container.Register<IPowerUpsValidator, PowerUpsValidator>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<CreditsUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<DailyCreditsUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<ExperienceUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // No lifetime is set here, unlike most registrations in this module, because the
            // creator keeps no state of its own.
            container.Register<ICityTicketCreator, CityTicketCreator>();

            container.Register<AchievementsUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<CollectionUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<DaubersUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<FramesUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<BingoRoundsUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // The bingo rounds dispatcher is a separate class from the bingo rounds update
            // processor above, with its own scoped instance.
            container.Register<BingoRoundsDispatcher>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<SubscriptionsUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // With AsImplementedInterfaces, ICityTicketEventDispatcher and
            // ICityTicketEventProducer resolve to the same scoped instance. Give then raises
            // Adding, stores the ticket in the GameSession, updates the last unlocked bingo city,
            // and raises Added on that one object.
            container.Register<CityTicketEventDispatcher>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<UnlockCityProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // The user info and total bingos dispatchers are exposed only by their single
            // interfaces.
            container.Register<IUserInfoEventDispatcher, UserInfoEventDispatcher>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<Inventory.TotalBingos.ITotalBingosEventDispatcher, Inventory.TotalBingos.TotalBingosEventDispatcher>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // This is registered as one more ICheckUpdatesResponseProcessor, next to the
            // processors that expose the interface through AsImplementedInterfaces.
            container.Register<ICheckUpdatesResponseProcessor, Inventory.CardsPlayed.CardsPlayedUpdateResponceProcessor>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Listed explicitly because the class is internal and exposes exactly these two
            // interfaces.
            container.Register<CitiesCompletedEventDispatcher>()
                .As<ICitiesCompletedEventDispatcher>()
                .As<ICitiesCompletedEventProducer>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // One scoped instance serves both ITournamentEventDispatcher and
            // ITournamentRepository. Whatever it holds is therefore the same whichever interface a
            // consumer asks for.
            container.Register<TournamentEventDispatcher>()
                .As<ITournamentEventDispatcher>()
                .As<ITournamentRepository>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<EmoticonsUpdateProcessor>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Only the level info repository is tied to the Authenticated scope. The static
            // repository and the update facade use the default lifetime.
            container.Register<IStaticLevelInfoRepository, StaticLevelInfoRepository>();
            container.Register<ILevelInfoRepository, LevelInfoRepository>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<ILevelInfoUpdateFacade, LevelInfoUpdateFacade>();

            // AccountDataProvider is reachable only as the request collector for AccountDto, once
            // per Authenticated scope.
            container.Register<IRequestCollector<AccountDto>, AccountDataProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // The map sections repository is also registered as an IUserSettingsInitializer.
            // ExistingAccountInfoProvider below registers the same service, so two registrations
            // provide it.
            container.Register<IBingoMapSectionsRepository, BingoMapSectionsRepository>()
                .As<IUserSettingsInitializer>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // The two As clauses share one scoped instance, so the initializer and the account
            // info provider are the same object.
            container.Register<ExistingAccountInfoProvider>()
                .As<IExistingAccountInfoProvider>()
                .As<IUserSettingsInitializer>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Externally owned, so the container does not dispose the view. The controller
            // disposes it in OnDispose.
            container.Register<ICopyBingoIdView, CopyBingoIdView>()
                .ExternallyOwned();

            // The controller is registered through RegisterController, after the view it works
            // with.
            container.RegisterController<CopyBingoIdController>();
        }
    }
}
