/*
 * Builds one typed config entity per server config class name and routes incoming feature data to
 * it. The constructor asks the injected factory for each entity and stores it in a dictionary
 * under its upper-cased name. The same instance is also kept in a read-only property.
 * SetGameConfig later walks a feature's GameConfig components and hands each one's data, with the
 * feature, to the entity registered under that name. Registration happens only in the constructor,
 * so the set of recognised names is fixed for the object's life.
 */
using System.Collections.Generic;
using BB.Features.Communication.FeaturedSystemConfiguration;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.MetaChallenge.Common;
using BB.Features.Notifications.FeaturedSystemConfiguration;
using BB.Features.Albums.Common;
using XLog;
using BB.Features.GiftCenter.FeaturedSystemConfiguration;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Decoration.Christmas.FeaturedSystemConfiguration;
using BB.Features.DailyBonus;
using BB.Features.Decoration.FeaturedSystemConfiguration;

namespace BB.Features.FeaturedSystem
{
    using DiceMetaChallange.Infrastructure;
    using RoomModules.GemsCards;

    /// <summary>
    /// Maps server config class names to typed config entities. Keys are stored in upper case, so
    /// matching ignores case.
    /// </summary>
    internal class FeaturedSystemGameConfigs :
        IFeaturedSystemGameConfigs
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger("FeaturedSystemGameConfigs");

        /// <summary>
        /// Single entities and list entities are both stored under their GameConfigEntity base
        /// type, so one lookup serves both kinds. It is written only in the constructor and read in
        /// SetGameConfig, with no lock.
        /// </summary>
        private readonly Dictionary<string, GameConfigEntity> _configs = new Dictionary<string, GameConfigEntity>();
        private readonly IGameConfigEntityFactory _gameConfigEntityFactory;

        public FeaturedSystemGameConfigs(IGameConfigEntityFactory gameConfigEntityFactory)
        {
            // Must be assigned before the RegisterConfig calls below, because each of them calls
            // the factory.
            _gameConfigEntityFactory = gameConfigEntityFactory;

            // Each name is the config class string the server sends. Registering the same name
            // twice, in any letter case, throws in Dictionary.Add when this object is constructed.
            AppSee = RegisterConfig<AppSeeConfig>("AppseeConfig");
            LocalNotifications = RegisterConfig<LocalNotificationsConfig>("LocalNotificationConfig");
            Access = RegisterConfig<AccessConfig>("AccessConfig");
            // Property names need not match the server string. This entity gets the key
            // "GCTUTORIALCONFIG", so "gctutorialconfig" reaches it but "GiftCenterTutorialConfig"
            // does not.
            GiftCenterTutorial = RegisterConfig<GiftCenterTutorialConfig>("GCTutorialConfig");
            Pack1Phase2Config = RegisterConfig<Pack1Phase2Config>("Pack1Phase2Config");
            // This is a list entity, so it can hold more than one AlbumConfig.
            AlbumTutorialConfigs = RegisterConfigList<AlbumConfig>("AlbumTutorialConfig");
            // The Christmas entity is keyed "LOBBYDECORATIONSCONFIG" and LobbyDecorationConfig
            // below is keyed "LOBBYDECORATIONCONFIG". The trailing S keeps them distinct, so each
            // server name reaches a different entity.
            ChristmasDecorationConfig = RegisterConfig<ChristmasDecorationConfig>("LobbyDecorationsConfig");
            FreeRoundModeSwitcherConfig = RegisterConfig<FreeRoundModeSwitcherConfig>("FreeRoundModeSwitcherConfig");
            SummaryEndInstrumentationConfig = RegisterConfig<SummaryEndInstrumentationConfig>("SummaryEndInstrumentationConfig");
            DailyBonusConfig = RegisterConfig<DailyBonusConfig>("DailyBonusConfig");
            MetaChallengeTutorialConfig = RegisterConfig<MetaChallengeTutorialConfig>("MetaChallengeTutorialConfig");
            NewExperienceIconTutorialConfig = RegisterConfig<Experience.NewExperienceIconTutorialConfig>("NewExperienceIconTutorialConfig");
            // The server name here is "MetaChallengeAutoLaunchConfig", stored as
            // "METACHALLENGEAUTOLAUNCHCONFIG".
            MCALConfig = RegisterConfig<MCALConfig>("MetaChallengeAutoLaunchConfig");
            LobbyDecorationConfig = RegisterConfig<LobbyDecorationConfig>("LobbyDecorationConfig");
            GemsCardsAutoLaunchConfig = RegisterConfig<GemsCardsAutoLaunchConfig>("GemsCardsAutoLaunchConfig");
            PlayerTournamentPopupsConfig = RegisterConfig<PlayerTournamentPopupsConfig>("PlayerTournamentPopupsConfig");
            DiceMetaMissionMapConfig = RegisterConfig<DiceMetaMissionMapConfig>("DiceMetaMissionMapConfig");
            DailyBonusTutorialConfig = RegisterConfig<DailyBonusTutorialConfig>("DailyBonusTutorialConfig");
        }

        /// <summary>
        /// Each property returns the same instance stored in _configs, so data applied through the
        /// dictionary in SetGameConfig is on the object the property returns.
        /// </summary>
        public GameConfigEntity<LocalNotificationsConfig> LocalNotifications { get; }
        public GameConfigEntity<AccessConfig> Access { get; }
        public GameConfigEntity<GiftCenterTutorialConfig> GiftCenterTutorial { get; }
        public GameConfigEntity<AppSeeConfig> AppSee { get; }
        public GameConfigEntity<Pack1Phase2Config> Pack1Phase2Config { get; }
        public GameConfigEntityList<AlbumConfig> AlbumTutorialConfigs { get; }
        public GameConfigEntity<ChristmasDecorationConfig> ChristmasDecorationConfig { get; }
        public GameConfigEntity<FreeRoundModeSwitcherConfig> FreeRoundModeSwitcherConfig { get; }
        public GameConfigEntity<SummaryEndInstrumentationConfig> SummaryEndInstrumentationConfig { get; }
        public GameConfigEntity<DailyBonusConfig> DailyBonusConfig { get; }
        public GameConfigEntity<MetaChallengeTutorialConfig> MetaChallengeTutorialConfig { get; }
        public GameConfigEntity<Experience.NewExperienceIconTutorialConfig> NewExperienceIconTutorialConfig { get; }
        public GameConfigEntity<MCALConfig> MCALConfig { get; }
        public GameConfigEntity<LobbyDecorationConfig> LobbyDecorationConfig { get; }
        public GameConfigEntity<GemsCardsAutoLaunchConfig> GemsCardsAutoLaunchConfig { get; }
        public GameConfigEntity<PlayerTournamentPopupsConfig> PlayerTournamentPopupsConfig { get; }
        public GameConfigEntity<DiceMetaMissionMapConfig> DiceMetaMissionMapConfig { get; }
        public GameConfigEntity<DailyBonusTutorialConfig> DailyBonusTutorialConfig { get; }

        /// <summary>
        /// Applies every GameConfig component of the feature to its registered entity. A config
        /// class with no registered entity is logged and ignored.
        /// </summary>
        public void SetGameConfig(FeatureModel feature)
        {
            // Only components of type GameConfig are taken; any other components of the feature
            // are left alone here.
            var components = feature.GetComponents<Components.Model.GameConfigComponent>(Components.Model.ComponentType.GameConfig);

            foreach (var component in components)
            {
                // The lookup is upper-cased to match the keys written by RegisterConfig, so
                // "appseeconfig" finds "AppseeConfig".
                if (_configs.TryGetValue(component.ConfigClass.ToUpperInvariant(), out var config))
                {
                    // The whole feature is passed with the data, and the entity's own
                    // SetConfigData decides what to keep. If two components name the same class,
                    // both are applied in order, the later one last.
                    config.SetConfigData(feature, component.Data);
                }
                else
                {
                    // An unknown name only logs, so one unrecognised config does not stop the
                    // remaining components from being applied.
                    Log.Warn($"Config [configClass={component.ConfigClass}] is not handled");
                }
            }
        }

        /// <summary>
        /// The factory creates the entity before Add runs, so on a duplicate key the new entity is
        /// built and then Add throws.
        /// </summary>
        private GameConfigEntity<T> RegisterConfig<T>(string configClass) where T : GameConfigBase
        {
            var gameConfig = _gameConfigEntityFactory.Create<T>(configClass);
            _configs.Add(configClass.ToUpperInvariant(), gameConfig);
            return gameConfig;
        }

        /// <summary>
        /// Works like RegisterConfig but calls CreateList. The list entity is stored under its base
        /// type alongside the single entities.
        /// </summary>
        private GameConfigEntityList<T> RegisterConfigList<T>(string configClass) where T : GameConfigBase
        {
            var gameConfig = _gameConfigEntityFactory.CreateList<T>(configClass);
            _configs.Add(configClass.ToUpperInvariant(), gameConfig);
            return gameConfig;
        }
    }
}
