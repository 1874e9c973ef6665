/*
 * Supplies the feature composition modules as one lazily built sequence, in a fixed order written
 * out by hand. Each enumeration of Modules runs the iterator from the start and constructs a fresh
 * instance of every module. Consumers therefore see the same order every time, but never the same
 * objects twice unless they keep the results. The class holds no other state; the hand-written
 * list is all it carries.
 */
using System.Collections.Generic;
using BB.Features.Dice.Common.Composition;
using BB.Features.Idfa;
using BB.Features.MetaChallenge;
using BB.Features.Storage.Composition;
using BB.Features.UiActions;
using BB.Features.VideoAds;
using BB.Features.Zuul.Composition;

// ReSharper disable once CheckNamespace
namespace BB.Features
{
	/// <summary>
	/// Implements IModules only by exposing its module list, so any number of FeaturesModules
	/// instances yield identical sequences.
	/// </summary>
	public class FeaturesModules : BB.Features.Composition.Infra.IModules
	{
		/// <summary>
		/// This is an iterator property, so no module is created until the caller enumerates. A
		/// caller that stops early, for example with First or Take, never constructs the modules
		/// after the point where it stopped.
		/// </summary>
		public IEnumerable<BB.Features.Composition.Infra.ICompositionModule> Modules
		{
			// If a module constructor throws, the exception surfaces from MoveNext at that line,
			// after every earlier module has already been handed out. A caller that registers
			// modules while enumerating can therefore be left with a partial set.
			get
			{
				// Yield order is the order of these lines, so moving a line changes the position
				// at which that module reaches the consumer.
				yield return new StaticDataCache.Composition.StaticDataStorageModule();
				yield return new Overlays.Compostion.OverlaysModule();
				yield return new Rewards.Composition.RewardsModule();
				yield return new VideoAds.Composition.VideoAdsModule();
				yield return new CollectionItemsProgression.CollectionItemsProgressionModule();
				yield return new Postcard.Composition.PostcardModule();
				yield return new Chat.Composition.ChatModule();
				yield return new Support.Composition.SupportModule();
				yield return new AppVersion.Composition.AppVersionModule();
				yield return new User.Composition.UserModule();
				yield return new CityEvents.Composition.CityEventsModule();
				yield return new Quests.Composition.QuestsModule();
				// Quests and QuestsV2 both define a class named QuestsModule; only the namespace
				// prefix tells them apart, and both are yielded as separate modules.
				yield return new QuestsV2.Composition.QuestsModule();
				yield return new Badges.Composition.BadgesModule();
				yield return new City.Composition.CityModule();
				yield return new Feed.Composition.FeedModule();
				yield return new Utils.Composition.UtilsModule();
				yield return new FeaturedDocks.Composition.FeaturedDocksModule();
				yield return new DailyBonus.Composition.DailyBonusModule();
				yield return new DailyWheel.Composition.DailyWheelModule();
				yield return new GiftCenter.Composition.GiftCenterModule();
				yield return new Bonuses.Composition.BonusesModule();
				yield return new WheelOfOffers.Composition.WheelOfOffersModule();
				yield return new Notifications.NotificationsModule();
				yield return new InviteFriends.Composition.InviteFriendsModule();
				yield return new InGameNotifications.Composition.InGameNotificationsModule();
				yield return new ShareWithFriends.Composition.ShareWithFriendsModule();
				yield return new SecondChance.Composition.SecondChanceModule();
				yield return new Sharing.CollectionSharingModule();
				yield return new ProcessMilestone.Composition.ProcessMilestoneModule();
				yield return new ProcessAchievements.Composition.ProcessAchievementsModule();
				yield return new Refund.Composition.RefundsModule();
				yield return new Ruid.Composition.RuidModule();
				yield return new Session.Composition.SessionModule();
				yield return new Subscriptions.Composition.SubscriptionsModule();
				yield return new Analytics.Composition.AnalyticsModule();
				yield return new LevelUp.Composition.LevelUpModule();
				yield return new CityFreeRounds.Composition.BingoRoundModule();
				yield return new CityConnectionLost.Composition.CityConnectionLostModule();
				// Names here resolve relative to the enclosing BB.Features namespace, so this is
				// BB.Features.Composition.FrameModule, from the namespace whose Infra child
				// declares IModules and ICompositionModule.
				yield return new Composition.FrameModule();
				yield return new Network.Composition.NetworkModule();
				yield return new DailyTournaments.Composition.TournamentsModule();
				yield return new Albums.Composition.AlbumsModule();
				yield return new AchievementBadges.Composition.AchievementBadgesModule();
				yield return new CityDisconnect.Composition.CityDisconnectModule();
				yield return new VisitAnimator.Composition.VisitAnimatorModule();
				yield return new Decoration.Composition.DecorationModule();
				yield return new RoundResults.Composition.RoundResultViewComponentsModule();
				yield return new Stars.Composition.StarsModule();
				// Nested namespaces are spelled out from BB.Features, so each line names its
				// module unambiguously even where short class names repeat across features.
				yield return new Communication.OrderedCheckUpdates.Composition.OrderedCheckUpdatesResponseProcessorModule();
				yield return new LootInformation.Composition.LootInformationModule();
				yield return new Logging.Composition.LoggingModule();
				yield return new Chef.External.Composition.ChefModule();
				yield return new MetaChallenge.Composition.MetaChallengeModule();
				yield return new MapMilestones.Composition.MapMilestoneModule();
				yield return new CustomGlyph.Composition.CustomGlyphModule();
				yield return new PlayerTournament.Composition.PlayerTournamentModule();
				yield return new DiceMetaChallange.Composition.DiceMetaModule();
				yield return new CityPreview.Composition.CityPreviewModule();
				yield return new Storage.Composition.StorageModule();
				yield return new Video.Composition.VideoModule();
				yield return new Credits.OutOfCredits.Composition.OutOfCreditsModule();
				yield return new GemsCards.Composition.GemsCardsFeatureModule();
				yield return new StyleUi.Composition.StyleUiModule();
				yield return new SaveUpGame.Composition.SaveUpGameModule();
				yield return new ScratchCards.Composition.ScratchCardsModule();
				yield return new Joker.Composition.JokerModule();
				yield return new ResourceConfig.Composition.ResourceConfigModule();
				yield return new IdentityVerification.Composition.IdentityVerificationModule();
				yield return new DownloadingToaster.Composition.DownloadingToasterModule();
				yield return new LinkTrackerService.Composition.LinkTrackerModule();
				yield return new Pirate.PirateFeatureModule();
				yield return new Blast.Composition.BlastModule();
				yield return new GameBehavior.Composition.GameBehaviorModule();
				yield return new Zuul.Composition.ZuulModule();
				yield return new Slots.Composition.SlotsModule();
				yield return new Lightning.LightningFeatureModule();
				yield return new Dice.Common.Composition.DiceModule();
				yield return new Coloring.Composition.ColoringModule();
				yield return new Bee.Composition.BeeModule();
				yield return new Thanksgiving.Composition.ThanksgivingModule();
				yield return new EventStream.Composition.EventStreamModule();
				yield return new VipUi.Composition.VipUiModule();
				yield return new Login.Composition.LoginModule();
				yield return new EditProfile.Composition.EditProfileModule();
				yield return new Passport.Composition.PassportModule();
				yield return new FeatureFlags.Composition.FeatureFlagsModule();
				yield return new PrivacyPolicy.Composition.PrivacyPolicyModule();
				yield return new Ftue.FtueModule();
				yield return new ApplicationUpdate.Composition.ApplicationUpdateModule();
				yield return new VipChat.Composition.VipChatModule();
				yield return new About.Composition.AboutModule();
				yield return new CardDiscount.Composition.CardDiscountModule();
				yield return new ChooseYourReward.Composition.ChooseYourRewardModule();
				yield return new PickPack.Composition.PickPackModule();
				yield return new TopPanel.Widgets.Decorations.Common.Composition.WidgetsDecorationsModule();
				yield return new Common.DatePicker.Composition.DatePickerModule();
				yield return new RewardsRecovery.Composition.RewardsRecoveryModule();
				yield return new Bsn.BingoSocialNetworkModule();
				yield return new HiddenObjects.Composition.HiddenObjectsModule();
				yield return new UiActions.Composition.UiActionsModule();
				yield return new Teams.Common.Composition.TeamsModule();
				yield return new VideoAds.Ccpa.Composition.CcpaModule();
				yield return new Pvp.Composition.PvpCompositionModule();
				yield return new Balloons.Composition.BalloonsModule();
				yield return new BlitzyFortune.Composition.BlitzyFortuneModule();
				yield return new ActivityTracking.Composition.ActivityTrackingModule();
				yield return new Facelift.Composition.FaceliftModule();
				yield return new LoginRewards.LoginRewardsModule();
				yield return new Community.Composition.CommunityModule();
				yield return new FasterProgression.Composition.FasterProgressionModule();
				yield return new Idfa.Composition.IdfaModule();
				yield return new CollectionPass.Composition.CollectionPassModule();
				yield return new Craft.Composition.CraftModule();
				yield return new Market.Composition.MarketModule();
				yield return new PickCrab.Composition.PickCrabModule();
				yield return new GradualUnlock.Composition.GradualUnlockModule();
				yield return new LobbySounds.LobbySoundsModule();
				yield return new SpecialEvents.SpecialEventsModule();
				yield return new PreGameRack.Composition.PreGameRackFeaturesModule();
				// This is the last module yielded, giving 121 modules in total. Every entry is a
				// freshly constructed object, so none is null.
				yield return new BingoGame.Composition.BingoGameModule();
			}
		}
	}
}
