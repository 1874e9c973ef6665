using BB.Bingo.Common.Commands;
using BB.Bingo.Common.Commands.RewardsSummaryPopup;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.Managers.Picks.OnePick;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Common.Mods.PathFinders;
using BB.Bingo.Room.Modules.Features.Achievements;
using BB.Bingo.Room.Modules.Features.Achievements.Users;
using BB.Bingo.Room.Modules.Features.Announcer;
using BB.Bingo.Room.Modules.Features.CityTitle;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.Room.Modules.Features.FreezeDetector;
using BB.Features.AchievementBadges;
using BB.Features.Composition.Infra;
using BB.Features.FreezeMonitor;
using Ioc;

namespace BB.Bingo.Composition
{
    /// <summary>
    /// Registers the room's shared services that the card and feature modules use: the room's data
    /// and priorities, the cell mods' views, the path finders over the resolvers the feature
    /// modules add, the mods' sound players, the round freeze detector and the freeze monitors, the
    /// announcer, the items' fly animators, the city title views and the players' achievement badges.
    /// </summary>
    internal class InfrastructureModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The room's data and the priorities the modules register their parts with are shared by
            // every module of one "Bingo" scope.
            builder.Register<IBingoDataObservableRepository, BingoDataObservableRepository>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IBingoRoomPriorityService, BingoRoomPriorityService>().InstancePerMatchingLifetimeScope("Bingo");

            // TreasureChestsModule decorates the cell mods' view factory (RegisterDecorator), so it is registered for decorating.
            builder.RegisterForDecorating<ICellModsViewFactory, CellModsViewFactory>();
            builder.Register<IModsSummaryViewFactory, ModsSummaryViewFactory>();

            builder.Register<IModCellPathFinder, ModCellPathFinder>();
            builder.Register<IModSummaryPathFinder, ModSummaryPathFinder>();
            builder.Register<IModSoundPathFinder, ModSoundPathFinder>();

            // The mods' sound players are kept per "Bingo" scope, one per mod and sounds, and play
            // on the room layout registered under the name "BingoRoomLayout".
            builder.Register<IFeatureModsSoundsPlayersRepository, FeatureModsSoundsPlayersRepository>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IFeatureModsSoundPlayerProvider, FeatureModsSoundPlayerProvider>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // A feature's own sound player over one sounds pack; the features' sound players (pirate,
            // merge, you can win, bingo progressive) make them by path (Func<string, ICustomBingoSoundPlayer>).
            builder.Register<ICustomBingoSoundPlayer, CustomBingoSoundPlayer>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // One round freeze detector per "Bingo" scope, which the disconnect indicator and the
            // features' cards listen to.
            builder.Register<IRoundFreezeDetector, RoundFreezeDetector>().InstancePerMatchingLifetimeScope("Bingo");
            // The round's, the balls' and the cards' freeze monitors count on the frame pulse registered as "FramePulse".
            builder.Register<IFreezeMonitorSettings, FreezeMonitorSettings>();
            builder.Register<IFreezeMonitorFactory, FreezeMonitorFactory>()
                .WithParameter(new ResolvedParameter(typeof(Monosyne.IFramePulse), "FramePulse"));

            // The timed pick managers the feature mini-games (pirate, lights on, secret key; hammer,
            // pyramid, thanksgiving, women soccer) pick with.
            builder.Register<IMultiItemsAutoPickManagerFactory, MultiItemsAutoPickManagerFactory>();
            builder.Register<IOneItemAutoPickManagerFactory, OneItemAutoPickManagerFactory>();

            // The round's announcements (ready, go, round over, power-ups, matches) show in the room
            // layout's "announcer" node; one shown from a path loads its scene as a view source.
            builder.Register<IShowAnnouncerCommand, ShowAnnouncerCommand>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // The feature mini-games (story trail, gems cards, women soccer) play while the room layout is hidden.
            builder.Register<BB.Bingo.Common.Minigame.Common.IShowBingoMiniGameCommand, BB.Bingo.Common.Minigame.Common.ShowBingoMiniGameCommand>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterGeneric(typeof(ViewSource<>)).As(new[] { typeof(IViewSource<>) }).ExternallyOwned();

            // The features' items and cell mods fly with these; the mods' fly views are pooled per
            // "Bingo" scope.
            builder.Register<IItemFlyAnimator, CommonItemFlyAnimator>();
            builder.Register<IItemModFlyAnimator, CommonItemModFlyAnimator>().InstancePerMatchingLifetimeScope("Bingo");

            // The mini games' rewards summary (story trail, women soccer) shows the won rewards in
            // popups, then hands them to the rewards handler.
            builder.Register<ISetupRewardsSummaryPopupComponentCommand, SetupRewardsSummaryPopupComponentCommand>();
            builder.Register<IShowRewardsSummaryPopupsCommand, ShowRewardsSummaryPopupsCommand>();

            // The room's promo badges (RoundEvents) load the first of their paths that the game has.
            builder.Register<ICreatePriorityOptionalResourceCommand, CreatePriorityOptionalResourceCommand>();

            // The header tables show the city's title through this factory.
            builder.Register<ICityTitleViewFactory, CityTitleViewFactory>();

            // The room's login (IxtalorBingoRoomNetworkConnector) sends the player's completed badges; the room's
            // players' badges (ranks, you can win) come from the users the room server lists, kept per "Bingo" scope.
            builder.Register<ICompletedAchievementBadgesProvider, BingoCompletedAchievementBadgesProvider>();
            builder.Register<IAchievementBadgeProvider, BingoAchievementBadgeProvider>();
            builder.Register<IAchievementBadgeValidator, AchievementBadgeValidator>();
            builder.Register<IUsersRepository, UsersRepository>().InstancePerMatchingLifetimeScope("Bingo");
        }
    }
}
