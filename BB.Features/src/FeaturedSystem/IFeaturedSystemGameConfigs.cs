/*
 * Gathers the typed game configs that the featured system holds. Each property is a
 * GameConfigEntity of one config type, except AlbumTutorialConfigs, which is a
 * GameConfigEntityList. IGameConfigEntityFactory builds entities and lists of these same shapes
 * from a config name, and SetGameConfig takes a whole FeatureModel.
 */
using BB.Features.Albums.Common;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.FeaturedSystemConfiguration;
using BB.Features.DailyBonus;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.Decoration.Christmas.FeaturedSystemConfiguration;
using BB.Features.Decoration.FeaturedSystemConfiguration;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.GiftCenter.FeaturedSystemConfiguration;
using BB.Features.MetaChallenge.Common;
using BB.Features.Notifications.FeaturedSystemConfiguration;
using BB.Features.RoomModules.GemsCards;

namespace BB.Features.FeaturedSystem
{
	public interface IFeaturedSystemGameConfigs
	{
		/// <summary>
		/// The first four properties drop the Config suffix that their types carry; from
		/// Pack1Phase2Config onward, except AlbumTutorialConfigs, each property's name equals its
		/// type's name.
		/// </summary>
		GameConfigEntity<LocalNotificationsConfig> LocalNotifications { get; }
		GameConfigEntity<AccessConfig> Access { get; }
		GameConfigEntity<AppSeeConfig> AppSee { get; }
		GameConfigEntity<GiftCenterTutorialConfig> GiftCenterTutorial { get; }
		GameConfigEntity<Pack1Phase2Config> Pack1Phase2Config { get; }
		/// <summary>
		/// The only entry typed as a list rather than a single entity.
		/// </summary>
		GameConfigEntityList<AlbumConfig> AlbumTutorialConfigs { get; }
		GameConfigEntity<ChristmasDecorationConfig> ChristmasDecorationConfig { get; }
		GameConfigEntity<FreeRoundModeSwitcherConfig> FreeRoundModeSwitcherConfig { get; }
		GameConfigEntity<SummaryEndInstrumentationConfig> SummaryEndInstrumentationConfig { get; }
		GameConfigEntity<DailyBonusConfig> DailyBonusConfig { get; }
		GameConfigEntity<MetaChallengeTutorialConfig> MetaChallengeTutorialConfig { get; }
		/// <summary>
		/// This config type is reached through the Experience namespace qualifier instead of a
		/// using directive.
		/// </summary>
		GameConfigEntity<Experience.NewExperienceIconTutorialConfig> NewExperienceIconTutorialConfig { get; }
		GameConfigEntity<LobbyDecorationConfig> LobbyDecorationConfig { get; }
		GameConfigEntity<MCALConfig> MCALConfig { get; }
		GameConfigEntity<GemsCardsAutoLaunchConfig> GemsCardsAutoLaunchConfig { get; }
		GameConfigEntity<PlayerTournamentPopupsConfig> PlayerTournamentPopupsConfig { get; }
		GameConfigEntity<DiceMetaMissionMapConfig> DiceMetaMissionMapConfig { get; }
		GameConfigEntity<DailyBonusTutorialConfig> DailyBonusTutorialConfig { get; }

		void SetGameConfig(FeatureModel feature);
	}
}
