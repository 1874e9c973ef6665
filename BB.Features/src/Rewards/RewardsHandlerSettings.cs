/*
 * Holds a set of switches and sub-settings that say which kinds of rewards get handled and how,
 * plus a catalogue of named static presets built from them. Each preset is built positionally
 * through the single constructor, so what a value means depends on its argument position, not on
 * the order the fields are declared in. Most presets are Default with a few arguments changed, and
 * the comment on each preset lists those differences so they can be compared without counting
 * arguments.
 */
using BB.Features.Inventory.Achievements;

namespace BB.Features.Rewards
{
    /// <summary>
    /// Every field is readonly and set only in the constructor, so no field of an instance is
    /// reassigned after creation and one static preset can be shared by any number of callers. A
    /// variant is made by calling the constructor again, not by editing a preset.
    /// </summary>
    public class RewardsHandlerSettings
    {
        public readonly bool HandleRefundRewards;
        public readonly MultipleRewardsHandlerSettings MultipleRewardsSettings;
        public readonly AchievementRewardsHandlerSettings AchievementHandlerSettings;
        public readonly bool HandleXpRewards;
        /// <summary>
        /// Declared before AlbumHandlerSettings but filled from the tenth constructor argument,
        /// which comes after the album argument. Both have the type
        /// RewardsWithCustomHandlingSettings, so swapping them in a preset still compiles.
        /// </summary>
        public readonly RewardsWithCustomHandlingSettings CityTicketRewardsSettings;
        public readonly bool HandleBingoRoundRewards;
        public readonly bool HandleSubscriptionRewards;
        public readonly CollectionRewardsHandlerSettings CollectionRewardsHandlerSettings;
        public readonly bool ClaimRemainingRewards;
        public readonly RewardsWithCustomHandlingSettings AlbumHandlerSettings;
        public readonly ChefHandlerSettings ChefHandlerSettings;
        public readonly bool HandleStarRewards;
        public readonly bool HandleJokerRewards;
        public readonly ChefStarterPackRewardsHandlerSettings ChefStarterPackRewardsHandleSettings;
        public readonly bool HandleChooseYourRewardRewards;
        public readonly bool HandleCardDiscountBoostRewards;
        public readonly bool HandleGradualUnlockRewards;
        public readonly bool HandleCollectionPassRewards;

        /// <summary>
        /// Baseline preset: every bool is true and every sub-setting uses its Default value, except
        /// achievements, which use Handle.
        /// </summary>
        public static readonly RewardsHandlerSettings Default = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.Default,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.Default,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.Default,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Same as Default except that the album argument (ninth) and the chef argument (eleventh)
        /// use their DefaultRequested values.
        /// </summary>
        public static readonly RewardsHandlerSettings DefaultRequested = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.Default,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.DefaultRequested,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.DefaultRequested,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Differs from Default only in its collection settings, which use WithWooEnabled.
        /// </summary>
        public static readonly RewardsHandlerSettings InboxRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.Default,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.WithWooEnabled,
            true,
            RewardsWithCustomHandlingSettings.Default,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.Default,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Compared with Default, the multiple-rewards, album and chef sub-settings are NoHandle,
        /// and handleCardDiscountBoostRewards (sixteenth argument) is false.
        /// </summary>
        public static readonly RewardsHandlerSettings WheelOfOffersRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.NoHandle,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.NoHandle,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.NoHandle,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            false,
            true,
            true);

        /// <summary>
        /// Differs from Default only by using MultipleRewardsHandlerSettings.NoHandle.
        /// </summary>
        public static readonly RewardsHandlerSettings TournamentRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.NoHandle,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.Default,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.Default,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Differs from Default in three places. It builds its own MultipleRewardsHandlerSettings
        /// from true, a "Congratulations!" string and 2 instead of using a preset. It uses
        /// AlwaysShowSharePopup for collections. It sets handleCollectionPassRewards, the last
        /// argument, to false.
        /// </summary>
        public static readonly RewardsHandlerSettings SlotsSpinSettings = new RewardsHandlerSettings(
            true,
            new MultipleRewardsHandlerSettings(true, "Congratulations!", 2),
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.AlwaysShowSharePopup,
            true,
            RewardsWithCustomHandlingSettings.Default,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.Default,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            false);

        /// <summary>
        /// Turns off refund, XP, bingo-round and card-discount-boost handling, and uses NoHandle
        /// for achievements, collections, album and city ticket. Subscriptions, remaining-reward
        /// claiming, stars, jokers, chef starter packs, choose-your-reward, gradual unlock and
        /// collection pass stay on. Chef uses DefaultRequested, and multiple rewards use a custom
        /// instance with a "Purchase complete!" string and 1.
        /// </summary>
        public static readonly RewardsHandlerSettings PurchaseCompletedHandlerSettings = new RewardsHandlerSettings(
            false,
            new MultipleRewardsHandlerSettings(true, "Purchase complete!", 1),
            AchievementRewardsHandlerSettings.NoHandle,
            false,
            false,
            true,
            CollectionRewardsHandlerSettings.NoHandle,
            true,
            RewardsWithCustomHandlingSettings.NoHandle,
            RewardsWithCustomHandlingSettings.NoHandle,
            ChefHandlerSettings.DefaultRequested,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            false,
            true,
            true);

        /// <summary>
        /// Same arguments as PurchaseCompletedHandlerSettings except that chef and chef starter
        /// pack are NoHandle and stars and jokers are false. That leaves subscriptions,
        /// remaining-reward claiming, choose-your-reward, gradual unlock and collection pass as the
        /// only bools still true, beside the custom multiple-rewards instance.
        /// </summary>
        public static readonly RewardsHandlerSettings DailyBonusPurchaseCompletedHandlerSettings = new RewardsHandlerSettings(
            false,
            new MultipleRewardsHandlerSettings(true, "Purchase complete!", 1),
            AchievementRewardsHandlerSettings.NoHandle,
            false,
            false,
            true,
            CollectionRewardsHandlerSettings.NoHandle,
            true,
            RewardsWithCustomHandlingSettings.NoHandle,
            RewardsWithCustomHandlingSettings.NoHandle,
            ChefHandlerSettings.NoHandle,
            false,
            false,
            ChefStarterPackRewardsHandlerSettings.NoHandle,
            true,
            false,
            true,
            true);

        /// <summary>
        /// Everything is false or NoHandle except three bools: claimRemainingRewards,
        /// handleChooseYourRewardRewards and handleGradualUnlockRewards.
        /// </summary>
        public static readonly RewardsHandlerSettings RemainingRewardsHandlerSettings = new RewardsHandlerSettings(
            false,
            MultipleRewardsHandlerSettings.NoHandle,
            AchievementRewardsHandlerSettings.NoHandle,
            false,
            false,
            false,
            CollectionRewardsHandlerSettings.NoHandle,
            true,
            RewardsWithCustomHandlingSettings.NoHandle,
            RewardsWithCustomHandlingSettings.NoHandle,
            ChefHandlerSettings.NoHandle,
            false,
            false,
            ChefStarterPackRewardsHandlerSettings.NoHandle,
            true,
            false,
            true,
            false);

        /// <summary>
        /// Differs from Default by turning refund handling off, using NoHandle for multiple rewards
        /// and using WithoutCollectionItems for collections.
        /// </summary>
        public static readonly RewardsHandlerSettings LastRoundRewardsHandlerSettings = new RewardsHandlerSettings(
            false,
            MultipleRewardsHandlerSettings.NoHandle,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.WithoutCollectionItems,
            true,
            RewardsWithCustomHandlingSettings.Default,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.Default,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Identical to LastRoundRewardsHandlerSettings except that handleCardDiscountBoostRewards
        /// is false.
        /// </summary>
        public static readonly RewardsHandlerSettings LastRoundWithNewUiRewardsHandlerSettings = new RewardsHandlerSettings(
            false,
            MultipleRewardsHandlerSettings.NoHandle,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.WithoutCollectionItems,
            true,
            RewardsWithCustomHandlingSettings.Default,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.Default,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            false,
            true,
            true);

        /// <summary>
        /// Differs from Default by using NoHandle for multiple rewards and DefaultRequested for the
        /// chef settings.
        /// </summary>
        public static readonly RewardsHandlerSettings QuestsRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.NoHandle,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.Default,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.DefaultRequested,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Keeps Default's multiple-rewards handling but uses NoCustomHandling for the city-ticket
        /// argument (the tenth) and sets handleCardDiscountBoostRewards to false.
        /// </summary>
        public static readonly RewardsHandlerSettings EndRoundRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.Default,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.Default,
            RewardsWithCustomHandlingSettings.NoCustomHandling,
            ChefHandlerSettings.Default,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            false,
            true,
            true);

        /// <summary>
        /// Turns off almost all handling, including claimRemainingRewards, which most presets keep
        /// true. Only stars, choose-your-reward, gradual unlock and collection pass stay true, and
        /// the city-ticket argument uses NoCustomHandling rather than NoHandle.
        /// </summary>
        public static readonly RewardsHandlerSettings LobbyCityUnlockRewardsHandlerSettigns = new RewardsHandlerSettings(
            false,
            MultipleRewardsHandlerSettings.NoHandle,
            AchievementRewardsHandlerSettings.NoHandle,
            false,
            false,
            false,
            CollectionRewardsHandlerSettings.NoHandle,
            false,
            RewardsWithCustomHandlingSettings.NoHandle,
            RewardsWithCustomHandlingSettings.NoCustomHandling,
            ChefHandlerSettings.NoHandle,
            true,
            false,
            ChefStarterPackRewardsHandlerSettings.NoHandle,
            true,
            false,
            true,
            true);

        /// <summary>
        /// Differs from Default by using NoHandle for multiple rewards, DefaultRequested for the
        /// album argument and DefaultRequestedWithTierProgress for chef; no other preset uses that
        /// chef value.
        /// </summary>
        public static readonly RewardsHandlerSettings ChefRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.NoHandle,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.DefaultRequested,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.DefaultRequestedWithTierProgress,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Differs from Default by using DefaultRequested for the album argument and
        /// CustomRequested for chef, while multiple rewards keep their Default handling.
        /// </summary>
        public static readonly RewardsHandlerSettings SaveUpRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.Default,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.DefaultRequested,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.CustomRequested,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Same as SaveUpRewardsHandlerSettings except that multiple rewards use NoHandle.
        /// </summary>
        public static readonly RewardsHandlerSettings SaveUpNoVisualizationRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
             MultipleRewardsHandlerSettings.NoHandle,
             AchievementRewardsHandlerSettings.Handle,
             true,
             true,
             true,
             CollectionRewardsHandlerSettings.Default,
             true,
             RewardsWithCustomHandlingSettings.DefaultRequested,
             RewardsWithCustomHandlingSettings.Default,
             ChefHandlerSettings.CustomRequested,
             true,
             true,
             ChefStarterPackRewardsHandlerSettings.Default,
             true,
             true,
             true,
             true);

        /// <summary>
        /// Holds exactly the same arguments as SaveUpNoVisualizationRewardsHandlerSettings but is a
        /// separate instance. The class does not override equality, so the two compare as unequal.
        /// </summary>
        public static readonly RewardsHandlerSettings ScratchCardsMiniGameRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
             MultipleRewardsHandlerSettings.NoHandle,
             AchievementRewardsHandlerSettings.Handle,
             true,
             true,
             true,
             CollectionRewardsHandlerSettings.Default,
             true,
             RewardsWithCustomHandlingSettings.DefaultRequested,
             RewardsWithCustomHandlingSettings.Default,
             ChefHandlerSettings.CustomRequested,
             true,
             true,
             ChefStarterPackRewardsHandlerSettings.Default,
             true,
             true,
             true,
             true);

        /// <summary>
        /// Same as SaveUpRewardsHandlerSettings except that handleCollectionPassRewards, the last
        /// argument, is false.
        /// </summary>
        public static readonly RewardsHandlerSettings MetaChallengeRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.Default,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.DefaultRequested,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.CustomRequested,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            false);

        /// <summary>
        /// Differs from Default by using NoHandle for the city-ticket argument and setting
        /// handleCardDiscountBoostRewards to false.
        /// </summary>
        public static readonly RewardsHandlerSettings FtueTutorialRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.Default,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.Default,
            RewardsWithCustomHandlingSettings.NoHandle,
            ChefHandlerSettings.Default,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            false,
            true,
            true);

        /// <summary>
        /// Turns off all handling except the chef settings, which use CustomRequested, and the last
        /// two bools, gradual unlock and collection pass.
        /// </summary>
        public static readonly RewardsHandlerSettings RoomModulesSummaryPopupRewardsHandlerSettings = new RewardsHandlerSettings(
            false,
            MultipleRewardsHandlerSettings.NoHandle,
            AchievementRewardsHandlerSettings.NoHandle,
            false,
            false,
            false,
            CollectionRewardsHandlerSettings.NoHandle,
            false,
            RewardsWithCustomHandlingSettings.NoHandle,
            RewardsWithCustomHandlingSettings.NoHandle,
            ChefHandlerSettings.CustomRequested,
            false,
            false,
            ChefStarterPackRewardsHandlerSettings.NoHandle,
            false,
            false,
            true,
            true);

        /// <summary>
        /// Differs from Default by using NoHandle for multiple rewards and DefaultRequested for
        /// both the album and chef settings.
        /// </summary>
        public static readonly RewardsHandlerSettings TeamsRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.NoHandle,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.DefaultRequested,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.DefaultRequested,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Same argument values as TeamsRewardsHandlerSettings, kept as its own instance so either
        /// can be changed without affecting the other.
        /// </summary>
        public static readonly RewardsHandlerSettings PvpRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.NoHandle,
            AchievementRewardsHandlerSettings.Handle,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.Default,
            true,
            RewardsWithCustomHandlingSettings.DefaultRequested,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.DefaultRequested,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Differs from Default by using HandleAndClaim for achievements and CollectFromInventory
        /// for collections; no other preset uses either value.
        /// </summary>
        public static readonly RewardsHandlerSettings InventoryRewardsHandlerSettings = new RewardsHandlerSettings(
            true,
            MultipleRewardsHandlerSettings.Default,
            AchievementRewardsHandlerSettings.HandleAndClaim,
            true,
            true,
            true,
            CollectionRewardsHandlerSettings.CollectFromInventory,
            true,
            RewardsWithCustomHandlingSettings.Default,
            RewardsWithCustomHandlingSettings.Default,
            ChefHandlerSettings.Default,
            true,
            true,
            ChefStarterPackRewardsHandlerSettings.Default,
            true,
            true,
            true,
            true);

        /// <summary>
        /// Assigns each argument to one field without validation, so a null sub-setting is stored
        /// as it is. Many neighbouring arguments share a type: the runs of bools, and the album and
        /// city-ticket pair. A misplaced value therefore still compiles, and a new parameter must
        /// be added at the matching position in every preset above.
        /// </summary>
        public RewardsHandlerSettings(
            bool handleRefundRewards,
            MultipleRewardsHandlerSettings multipleRewardsHandler,
            AchievementRewardsHandlerSettings achievementHandlerSettings,
            bool handleXpRewards,
            bool handleBingoRoundRewards,
            bool handleSubscriptionRewards,
            CollectionRewardsHandlerSettings collectionRewardsHandlerSettings,
            bool claimRemainingRewards,
            RewardsWithCustomHandlingSettings albumHandlerSettings,
            RewardsWithCustomHandlingSettings cityTicketRewardsSettings,
            ChefHandlerSettings chefHandlerSettings,
            bool handleStarRewards,
            bool handleJokerRewards,
            ChefStarterPackRewardsHandlerSettings chefStarterPackRewardsHandleSettings,
            bool handleChooseYourRewardRewards,
            bool handleCardDiscountBoostRewards,
            bool handleGradualUnlockRewards,
            bool handleCollectionPassRewards)
        {
            HandleRefundRewards = handleRefundRewards;
            // The second argument, named multipleRewardsHandler, fills MultipleRewardsSettings.
            // Field, parameter and preset names differ here, so match them by position.
            MultipleRewardsSettings = multipleRewardsHandler;
            AchievementHandlerSettings = achievementHandlerSettings;
            HandleXpRewards = handleXpRewards;
            HandleBingoRoundRewards = handleBingoRoundRewards;
            HandleSubscriptionRewards = handleSubscriptionRewards;
            CollectionRewardsHandlerSettings = collectionRewardsHandlerSettings;
            ClaimRemainingRewards = claimRemainingRewards;
            AlbumHandlerSettings = albumHandlerSettings;
            CityTicketRewardsSettings = cityTicketRewardsSettings;
            ChefHandlerSettings = chefHandlerSettings;
            HandleStarRewards = handleStarRewards;
            HandleJokerRewards = handleJokerRewards;
            ChefStarterPackRewardsHandleSettings = chefStarterPackRewardsHandleSettings;
            HandleChooseYourRewardRewards = handleChooseYourRewardRewards;
            HandleCardDiscountBoostRewards = handleCardDiscountBoostRewards;
            HandleGradualUnlockRewards = handleGradualUnlockRewards;
            HandleCollectionPassRewards = handleCollectionPassRewards;
        }
    }
}
