/*
 * Builds the whole list of composition modules for the bingo app through an iterator property. The
 * one constructor argument, the device info, is stored and passed to the module constructors that
 * take it; the other modules are built with no arguments. Nothing is cached, so each walk of the
 * sequence creates new module objects in the same fixed order. A small internal class alongside
 * holds two string keys for service registration.
 */
using System.Collections.Generic;
using BB.Bingo.City;
using BB.Bingo.Room.Composition;
using BB.Bingo.Room.Round;
using BB.Bingo.Room.NetworkCommunication;
using BB.Bingo.RoomBasis.RoundMiniGames;
using BB.Bingo.RoomBasis.Bff;
using BB.Bingo.RoomBasis.BingoCards;
using BB.Bingo.RoomBasis.Stats;
using BB.Bingo.RoomBasis.BallSlider;
using BB.Bingo.RoomBasis.Header;
using BB.Bingo.RoomBasis.PowerUps;
using BB.Bingo.RoomBasis.PreGameRack;
using BB.Bingo.RoomBasis.Ranks;
using BB.Bingo.RoomBasis.RoundSummary;
using BB.Bingo.RoomBasis.Bingo90;
using BB.Bingo.RoomBasis.FakeDaub;
using BB.Bingo.RoomBasis.PreviewCards;
using BB.Bingo.RoomModules.AutoDaub;
using BB.Bingo.RoomModules.DisconnectIndicator;
using BB.Bingo.RoomModules.HistoryRack;
using BB.Bingo.RoomModules.RoundEvents;
using BB.Bingo.RoomModules.RoundEvents.Common;
using BB.Bingo.RoomModules.RoundAnnounces;
using BB.Bingo.RoomModules.Chat;
using BB.Bingo.RoomModules.Achievements;
using BB.Bingo.RoomModules.WheelOfOffers;
using BB.Bingo.RoomModules.TreasureChests;
using BB.Bingo.RoomModules.WaitRackTips;
using BB.Bingo.RoomModules.MiniGames;
using BB.Bingo.RoomModules.DailyTournaments;
using BB.Bingo.RoomModules.SecondChance;
using BB.Bingo.RoomModules.DoublePayout;
using BB.Bingo.RoomModules.DoubleXp;
using BB.Bingo.RoomModules.SuperCharger;
using BB.Bingo.RoomModules.WildDaub;
using BB.Bingo.RoomModules.DaubToCollect;
using BB.Bingo.RoomModules.CatchToCollect;
using BB.Bingo.RoomModules.BlackOut;
using BB.Bingo.RoomModules.MatchTwoDaubs;
using BB.Bingo.RoomModules.DaubOMeter;
using BB.Bingo.RoomModules.SecretKey;
using BB.Bingo.RoomModules.HeartsOrSpades;
using BB.Bingo.RoomModules.LightsOn;
using BB.Bingo.RoomModules.Trivia;
using BB.Bingo.RoomModules.ShadowCard;
using BB.Bingo.RoomModules.Gacha;
using BB.Bingo.RoomModules.MetaChallenge;
using BB.Bingo.RoomModules.Chef;
using BB.Bingo.RoomModules.Hammer;
using BB.Bingo.RoomModules.GemsCards;
using BB.Bingo.RoomModules.PlayerTournament;
using BB.Bingo.RoomModules.PlayerTournament.RoundMetrics;
using BB.Bingo.RoomModules.Doors;
using BB.Bingo.RoomModules.Pyramid;
using BB.Bingo.RoomModules.DiceMeta;
using BB.Bingo.RoomModules.Piggy;
using BB.Bingo.RoomModules.Tutorial;
using BB.Bingo.RoomModules.CityPreloader;
using BB.Bingo.RoomModules.ExplanationVideo;
using BB.Bingo.RoomModules.Pirate;
using BB.Bingo.RoomModules.DynamicPattern;
using BB.Bingo.RoomModules.ScratchCards;
using BB.Bingo.RoomModules.Lightning;
using BB.Bingo.RoomModules.Blast;
using BB.Bingo.RoomModules.BigWinJackpot;
using BB.Bingo.RoomModules.HorseRace;
using BB.Bingo.RoomModules.BigWin;
using BB.Bingo.RoomModules.Bee;
using BB.Bingo.RoomModules.Thanksgiving;
using BB.Bingo.RoomModules.Dice;
using BB.Bingo.RoomModules.CardDiscount;
using BB.Bingo.RoomModules.Coloring;
using BB.Bingo.RoomModules.Craft;
using BB.Bingo.RoomModules.VipXp;
using BB.Bingo.RoomModules.CatchAndFire;
using BB.Bingo.RoomModules.DaubAndFill;
using BB.Bingo.RoomModules.FtueTutorial;
using BB.Bingo.RoomModules.WomenSoccer;
using BB.Bingo.RoomModules.FeaturedSystem.Composition;
using BB.Bingo.RoomModules.StoryTrail;
using BB.Bingo.RoomModules.HiddenItems;
using BB.Bingo.RoomModules.FlashAlert;
using BB.Bingo.RoomModules.Bsn;
using BB.Bingo.RoomModules.CommunalSymbol;
using BB.Bingo.RoomModules.PlainTrail;
using BB.Bingo.RoomModules.DaubByColor;
using BB.Bingo.RoomModules.PickPack;
using BB.Bingo.RoomModules.HiddenObjects;
using BB.Bingo.RoomModules.Minions;
using BB.Bingo.RoomModules.WinningPattern;
using BB.Bingo.RoomModules.HighlightWinningPattern;
using BB.Bingo.RoomModules.BallCaller;
using BB.Bingo.RoomModules.Balloons;
using BB.Bingo.RoomModules.YouCanWin;
using BB.Bingo.RoomModules.Collectibles;
using BB.Bingo.RoomModules.BingoPatterns;
using BB.Bingo.RoomModules.RoundStatus;
using BB.Bingo.RoomModules.RoundPlayers;
using BB.Bingo.RoomModules.XToGo;
using BB.Bingo.RoomModules.CollectionMechanics;
using BB.Bingo.RoomModules.Merge;
using BB.Bingo.RoomModules.ObstacleTrail;
using BB.Bingo.RoomModules.PickCrab;
using BB.Bingo.RoomModules.Teams;
using BB.Bingo.RoomModules.Pvp;
using BB.Bingo.RoomModules.NfcPlayingFriends;
using BB.Bingo.RoomModules.BingoProgressive;
using BB.Device;
using BB.Features.Composition.Infra;

namespace BB.Bingo.Composition
{
    /// <summary>
    /// Supplies every composition module for the bingo city, room and lobby features as one lazily
    /// produced sequence.
    /// </summary>
    public class BingoModules : IModules
    {
        /// <summary>
        /// Handed on to the modules whose constructors take device details.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        /// <summary>
        /// No null check is made here, so whatever value is given reaches every module constructor
        /// that takes device info, unchanged.
        /// </summary>
        public BingoModules(IDeviceInfo deviceInfo)
        {
            // Read only by the iterator below, each time it builds a module that needs device
            // details.
            _deviceInfo = deviceInfo;
        }

        /// <summary>
        /// Each enumeration runs the iterator again and builds fresh module instances, so callers
        /// that walk it twice get two separate sets.
        /// </summary>
        public IEnumerable<ICompositionModule> Modules
        {
            // Being an iterator, this getter does no work when the property is read. Modules are
            // constructed one at a time as the consumer advances, so a consumer that stops early
            // never builds the rest. An exception from a module constructor surfaces during
            // enumeration, at that module's position, not when the property is read.
            get
            {
                // The city module comes first; the rest of the order is the order in which
                // consumers receive the modules.
                yield return new BingoCityModule(_deviceInfo);

                // Core room and round modules come before the optional feature modules below.
                yield return new BingoRoomModule();
				// Each module is constructed right at its yield, so a module earlier in the list
				// is always created before one later in the list.
				yield return new BingoRoundModule();
                yield return new NetCommunicationModule();
                yield return new InfrastructureModule();
                yield return new RoundMiniGamesModule();
                yield return new BffModule();
                // Every module built with _deviceInfo, here and below, receives the same stored
                // value, so they all share one device info object.
                yield return new BingoCardsModule(_deviceInfo);
                // Like the cards module before it, this one takes device info; in the core group,
                // the ranks and Bingo90 modules below do as well.
                yield return new StatsModule(_deviceInfo);
                yield return new BallSliderModule();
                yield return new HeaderModule();
                yield return new PowerUpsModule();
                yield return new PreGameRackModule();
                yield return new RanksModule(_deviceInfo);
                yield return new RoundSummaryModule();
                // This is the last core module that takes device info.
                yield return new Bingo90Module(_deviceInfo);
                // This closes the core group; every module yielded after this line belongs to the
                // optional feature group.
                yield return new FakeDaubModule();

                // Optional feature modules follow; adding a new feature means adding its module
                // here, or it is never composed.
                yield return new AutoDaubModule();
                // Within the feature group, moving a line changes only the position at which that
                // module reaches consumers.
                yield return new DisconnectIndicatorModule();
                yield return new HistoryRackModule(_deviceInfo);
                yield return new RoundEventsModule();
                yield return new RoundAnnouncesModule();
                yield return new ChatModule();
                yield return new AchievementsModule();
                yield return new WheelOfOffersModule();
                yield return new TreasureChestsModule();
                yield return new WaitRackTipsModule();
                yield return new MiniGamesModule();
                yield return new DailyTournamentsModule();
                yield return new SecondChanceModule();
                yield return new DoublePayoutModule();
                yield return new DoubleXpModule();
                yield return new SuperChargerModule();
                yield return new WildDaubModule();
                yield return new DaubToCollectModule();
                yield return new CatchToCollectModule();
                yield return new BlackOutModule();
                yield return new MatchTwoDaubsModule();
                // In the feature group, device info goes only to modules whose constructors take
                // it, such as this one; leaving it out would not compile, because the types are
                // fixed at each call.
                yield return new DaubOMeterModule(_deviceInfo);
                yield return new SecretKeyModule();
                // Used under its own name here; this module comes from the hearts-or-spades
                // namespace imported above.
                yield return new HosModule();
                yield return new LightsOnModule();
                yield return new TriviaModule();
                // Yielded like the others, so it is composed whenever the sequence is walked to
                // this point.
                yield return new RegularPromosModule();
                yield return new ShadowCardModule();
                yield return new GachaModule(_deviceInfo);
                yield return new MetaChallengeModule();
                yield return new ChefRoomModule();
                yield return new HammerModule(_deviceInfo);
                yield return new GemsCardsModule(_deviceInfo);
                // Followed at once by the round metrics module from the nested namespace, so the
                // tournament module always comes just before it in the sequence.
                yield return new PlayerTournamentModule();
                // This type lives in a sub-namespace of the player tournament namespace and is
                // imported separately at the top.
                yield return new PlayerTournamentRoundMetricsModule();
                yield return new DoorsModule(_deviceInfo);
                yield return new PyramidModule(_deviceInfo);
                // Constructed with no arguments, unlike several neighbours such as the pyramid
                // module above it.
                yield return new DiceMetaModule();
                yield return new PiggyModule();
                yield return new TutorialModule();
                yield return new CityPreloaderModule();
                yield return new ExplanationVideoModule();
                yield return new PirateModule(_deviceInfo);
                yield return new DynamicPatternModule(_deviceInfo);
                yield return new ScratchCardsModule();
                yield return new LightningModule(_deviceInfo);
                yield return new BlastModule();
                yield return new BigWinJackpotModule();
                yield return new HorseRaceModule();
                yield return new BigWinModule();
                yield return new BeeModule();
                yield return new ThanksgivingModule(_deviceInfo);
                // This is a separate type from the dice meta module yielded earlier, and it comes
                // from its own namespace, so both are composed.
                yield return new DiceModule();
                yield return new CardDiscountModule();
                yield return new ColoringModule();
                yield return new CraftModule();
                yield return new VipXpModule();
                yield return new CatchAndFireModule();
                yield return new DaubAndFillModule();
                // The type name differs from its namespace name; the import above is what brings
                // it into scope.
                yield return new FtueCityTutorialModule();
                yield return new WomenSoccerModule();
                // This is the only module imported from a Composition sub-namespace of its feature
                // rather than from the feature namespace itself.
                yield return new FeaturedSystemModule();
                yield return new StoryTrailModule();
                yield return new HiddenItemsModule(_deviceInfo);
                yield return new FlashAlertModule();
                yield return new BsnModule();
                yield return new CommunalSymbolModule();
                yield return new PlainTrailModule();
                yield return new DaubByColorModule();
                yield return new PickPackModule();
                yield return new HiddenObjectsModule();
                yield return new MinionsModule(_deviceInfo);
                yield return new WinningPatternModule();
                yield return new HighlightWinningPatternModule();
                yield return new BallCallerModule();
                yield return new BalloonsModule();
                yield return new YouCanWinModule();
                yield return new CollectiblesModule(_deviceInfo);
                yield return new BingoPatternsModule();
                yield return new RoundStatusModule();
                yield return new RoundPlayersModule(_deviceInfo);
                // Imported from the room basis namespace, like the core modules, yet yielded here
                // in the feature group, so consumers receive it after the round players module.
                yield return new PreviewCardsModule();
                yield return new XToGoModule();
                yield return new CollectionMechanicsModule(_deviceInfo);
                yield return new MergeModule(_deviceInfo);
                yield return new ObstacleTrailModule();
                yield return new PickCrabModule();
                yield return new TeamsModule();
                yield return new PvpModule();
                yield return new NfcPlayingFriendsModule();
                // The sequence ends after this module: in total it yields 108 modules, 17 in the
                // city and core part and 91 in the feature part.
                yield return new BingoProgressiveModule();
            }
        }
    }

    /// <summary>
    /// Shared string keys for service registration; registration and lookup must use the same
    /// value.
    /// </summary>
    class CompositionConstants
    {
        /// <summary>
        /// The class has no access modifier, so it is internal and these keys can be used only
        /// inside this assembly. As const values, they are written into each place that uses them
        /// when that code is compiled.
        /// </summary>
        public const string BingoRoomLayoutServiceKey = "BingoRoomLayout";

        /// <summary>
        /// The string value is not the same as the constant's name, so searching code for the key
        /// text must use the value shown here, not the identifier.
        /// </summary>
        public const string BadgesViewFactoryServiceKey = "BingoBadgeViewFactory";
    }
}
