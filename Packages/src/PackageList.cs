/*
 * Gathers, in one static class, the string identifiers and relative paths that the program uses to
 * find asset packages and the scene objects inside them. Constants tagged with the Package
 * attribute pair a package folder with its Origin and a Checkpoint value, and the class itself
 * carries the PackageList attribute. The untagged constants are bare file names, fixed paths, or
 * templates whose {0}, {1} and {2} slots callers fill with string.Format. The few static helper
 * methods join a package folder or template with an object name. Most values are compile-time
 * consts, often built by concatenating shorter private consts. A handful are static fields,
 * computed once when the type initializes by formatting a template with a fixed argument.
 */
using PackageAttributes;

namespace Packages
{
    /// <summary>
    /// The class holds only static members and no instance state, so every value below is fixed
    /// once the type is initialized. The class-level attribute marks the type, and each Package
    /// attribute attaches Origin and Checkpoint metadata to one constant.
    /// </summary>
    [PackageList]
    public static class PackageList
    {
        /// <summary>
        /// Each package entry follows one pattern. The constant's value repeats its Origin folder.
        /// The member name is that folder with slashes turned into underscores and snake_case
        /// segments turned into PascalCase, so builtin/bingo/bingo_game becomes
        /// Builtin_Bingo_BingoGame. All builtin/bingo entries use WEIGHT_4096 except popups/tiers
        /// and round_summary, so copy the attribute with care when adding one here.
        /// </summary>
        [Package(Origin = "builtin/bingo/bff", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_Bff = "builtin/bingo/bff";

        [Package(Origin = "builtin/bingo/bingo_game", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_BingoGame = "builtin/bingo/bingo_game";

        /// <summary>
        /// Seven chest packages, chest0 through chest6, share one layout. DefaultBffChestPathFormat
        /// further down rebuilds any of these folders from a number: chest{0} with 4 gives
        /// builtin/bingo/bingo_modules/chests/chest4, which matches this series. GetChestFullPath
        /// joins onto chest0 only.
        /// </summary>
        [Package(Origin = "builtin/bingo/bingo_modules/chests/chest0", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_BingoModules_Chests_Chest0 = "builtin/bingo/bingo_modules/chests/chest0";

        [Package(Origin = "builtin/bingo/bingo_modules/chests/chest1", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_BingoModules_Chests_Chest1 = "builtin/bingo/bingo_modules/chests/chest1";

        [Package(Origin = "builtin/bingo/bingo_modules/chests/chest2", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_BingoModules_Chests_Chest2 = "builtin/bingo/bingo_modules/chests/chest2";

        [Package(Origin = "builtin/bingo/bingo_modules/chests/chest3", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_BingoModules_Chests_Chest3 = "builtin/bingo/bingo_modules/chests/chest3";

        [Package(Origin = "builtin/bingo/bingo_modules/chests/chest4", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_BingoModules_Chests_Chest4 = "builtin/bingo/bingo_modules/chests/chest4";

        [Package(Origin = "builtin/bingo/bingo_modules/chests/chest5", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_BingoModules_Chests_Chest5 = "builtin/bingo/bingo_modules/chests/chest5";

        [Package(Origin = "builtin/bingo/bingo_modules/chests/chest6", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_BingoModules_Chests_Chest6 = "builtin/bingo/bingo_modules/chests/chest6";

        /// <summary>
        /// The daub_o_meter folder here is the builtin one. The per-mod daub-o-meter assets live
        /// under dynamic/features/bingo_modules/daub_o_meters and are reached through
        /// DaubOMeterBundleIdFormat and GetDaubOMeterFullPath instead.
        /// </summary>
        [Package(Origin = "builtin/bingo/bingo_modules/daub_o_meter", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_BingoModules_DaubOMeter = "builtin/bingo/bingo_modules/daub_o_meter";

        /// <summary>
        /// GetWildDaubFullPath appends a slash and an object name to this value. For example,
        /// glow.object becomes builtin/bingo/bingo_modules/power_ups/wild_daub/glow.object, so
        /// renaming this folder moves every path built by that helper.
        /// </summary>
        [Package(Origin = "builtin/bingo/bingo_modules/power_ups/wild_daub", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_BingoModules_PowerUps_WildDaub = "builtin/bingo/bingo_modules/power_ups/wild_daub";

        /// <summary>
        /// GetSecretKeyObjectFullPath joins object names onto this builtin folder.
        /// DynamicSecretKeyPathFormat points at a separate per-key folder under
        /// dynamic/features/bingo_modules/secret_key.
        /// </summary>
        [Package(Origin = "builtin/bingo/bingo_modules/secret_key", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_BingoModules_SecretKey = "builtin/bingo/bingo_modules/secret_key";

        /// <summary>
        /// GetCardElementFullPath and GetBingoCardObjectFullPath both append to this value, and
        /// GoodBingoAnimationPath is computed from it at type initialization. Changing this folder
        /// therefore moves all three. DefaultCardBackgroundPath is not affected, because it points
        /// at builtin/bingo/card.object, a file beside this folder.
        /// </summary>
        [Package(Origin = "builtin/bingo/card", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_Card = "builtin/bingo/card";

        /// <summary>
        /// The value is builtin/bingo, one level above its Origin of builtin/bingo/common. Code
        /// that reads this constant gets that parent folder, not the common subfolder.
        /// </summary>
        [Package(Origin = "builtin/bingo/common", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_Common = "builtin/bingo";

        [Package(Origin = "builtin/bingo/popups/alert", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_Popups_Alert = "builtin/bingo/popups/alert";

        [Package(Origin = "builtin/bingo/popups/level_drop", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_Popups_LevelDrop = "builtin/bingo/popups/level_drop";

        [Package(Origin = "builtin/bingo/popups/patterns", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_Popups_Patterns = "builtin/bingo/popups/patterns";

        [Package(Origin = "builtin/bingo/popups/room_terminate", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_Popups_RoomTerminate = "builtin/bingo/popups/room_terminate";

        [Package(Origin = "builtin/bingo/popups/second_chance", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_Popups_SecondChance = "builtin/bingo/popups/second_chance";

        /// <summary>
        /// This is one of the two builtin/bingo entries whose Checkpoint is not WEIGHT_4096; the
        /// other is round_summary below. Entries within one folder family do not always share a
        /// checkpoint.
        /// </summary>
        [Package(Origin = "builtin/bingo/popups/tiers", Checkpoint = Checkpoints.WEIGHT_65536)]
        public const string Builtin_Bingo_Popups_Tiers = "builtin/bingo/popups/tiers";

        [Package(Origin = "builtin/bingo/popups/user_list", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_Popups_UserList = "builtin/bingo/popups/user_list";

        /// <summary>
        /// Round summary takes WEIGHT_2101248, unlike its WEIGHT_4096 neighbours. It is also
        /// distinct from Builtin_Features_Popups_Shared_RoundSummary, which is a separate shared
        /// popup package with WEIGHT_2.
        /// </summary>
        [Package(Origin = "builtin/bingo/round_summary", Checkpoint = Checkpoints.WEIGHT_2101248)]
        public const string Builtin_Bingo_RoundSummary = "builtin/bingo/round_summary";

        [Package(Origin = "builtin/bingo/select_cards", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_SelectCards = "builtin/bingo/select_cards";

        [Package(Origin = "builtin/bingo/shadowcard_anim", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_ShadowcardAnim = "builtin/bingo/shadowcard_anim";

        [Package(Origin = "builtin/bingo/user_list", Checkpoint = Checkpoints.WEIGHT_4096)]
        public const string Builtin_Bingo_UserList = "builtin/bingo/user_list";

        /// <summary>
        /// DebugFont further down names a file inside this folder,
        /// builtin/debug_font/WhiteBlackDebugFont.fnt. That path is a separate literal, so moving
        /// this package means editing both.
        /// </summary>
        [Package(Origin = "builtin/debug_font", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_DebugFont = "builtin/debug_font";

        /// <summary>
        /// The eight badge packages all use WEIGHT_16. FreeRoundBadgePath, FreeRoundRewardBadgePath
        /// and SaleBadgePath below give full literal paths to object files inside the free_round
        /// and sale folders, rather than joining onto these constants.
        /// </summary>
        [Package(Origin = "builtin/features/badges/bonus_round", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Badges_BonusRound = "builtin/features/badges/bonus_round";

        [Package(Origin = "builtin/features/badges/boost", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Badges_Boost = "builtin/features/badges/boost";

        [Package(Origin = "builtin/features/badges/closing_soon", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Badges_ClosingSoon = "builtin/features/badges/closing_soon";

        [Package(Origin = "builtin/features/badges/event", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Badges_Event = "builtin/features/badges/event";

        [Package(Origin = "builtin/features/badges/free_round", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Badges_FreeRound = "builtin/features/badges/free_round";

        [Package(Origin = "builtin/features/badges/high_roller", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Badges_HighRoller = "builtin/features/badges/high_roller";

        [Package(Origin = "builtin/features/badges/quest", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Badges_Quest = "builtin/features/badges/quest";

        [Package(Origin = "builtin/features/badges/sale", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Badges_Sale = "builtin/features/badges/sale";

        /// <summary>
        /// From here the builtin/features entries that are not popups, FTUE, inventory, quests or
        /// tournaments mostly use WEIGHT_16. Read each attribute rather than assuming the value
        /// from the folder family.
        /// </summary>
        [Package(Origin = "builtin/features/city_stars_indicator", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_CityStarsIndicator = "builtin/features/city_stars_indicator";

        /// <summary>
        /// This is the builtin daily spin preloader. External_Features_DailySpin near the end is a
        /// different package under external/features/daily_spin with WEIGHT_8.
        /// </summary>
        [Package(Origin = "builtin/features/daily_spin/preloader", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_DailySpin_Preloader = "builtin/features/daily_spin/preloader";

        [Package(Origin = "builtin/features/elements/one_reward", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Elements_OneReward = "builtin/features/elements/one_reward";

        [Package(Origin = "builtin/features/elements/power_ups", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Elements_PowerUps = "builtin/features/elements/power_ups";

        [Package(Origin = "builtin/features/elements/rewards", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Elements_Rewards = "builtin/features/elements/rewards";

        [Package(Origin = "builtin/features/elements/status_icons", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Elements_StatusIcons = "builtin/features/elements/status_icons";

        /// <summary>
        /// The FTUE progress bar uses WEIGHT_4. Every standalone FTUE entry that follows uses
        /// WEIGHT_16777216.
        /// </summary>
        [Package(Origin = "builtin/features/ftue/progress_bar", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Features_Ftue_ProgressBar = "builtin/features/ftue/progress_bar";

        /// <summary>
        /// The standalone FTUE packages hold a city background, a map intro, sounds and two
        /// numbered segments. Each segment has the same three folders: rounds, rounds_configs and
        /// rounds_summaries.
        /// </summary>
        [Package(Origin = "builtin/features/ftue/standalone/city/background", Checkpoint = Checkpoints.WEIGHT_16777216)]
        public const string Builtin_Features_Ftue_Standalone_City_Background = "builtin/features/ftue/standalone/city/background";

        [Package(Origin = "builtin/features/ftue/standalone/map_intro", Checkpoint = Checkpoints.WEIGHT_16777216)]
        public const string Builtin_Features_Ftue_Standalone_MapIntro = "builtin/features/ftue/standalone/map_intro";

        /// <summary>
        /// These three folders per segment mirror the three FtueCityTutorial templates further
        /// down. Those templates build the same rounds, rounds_configs and rounds_summaries trio
        /// under dynamic/features/bingo_modules/tutorial for a named city.
        /// </summary>
        [Package(Origin = "builtin/features/ftue/standalone/segment_1/rounds", Checkpoint = Checkpoints.WEIGHT_16777216)]
        public const string Builtin_Features_Ftue_Standalone_Segment1_Rounds = "builtin/features/ftue/standalone/segment_1/rounds";

        [Package(Origin = "builtin/features/ftue/standalone/segment_1/rounds_configs", Checkpoint = Checkpoints.WEIGHT_16777216)]
        public const string Builtin_Features_Ftue_Standalone_Segment1_RoundsConfigs = "builtin/features/ftue/standalone/segment_1/rounds_configs";

        [Package(Origin = "builtin/features/ftue/standalone/segment_1/rounds_summaries", Checkpoint = Checkpoints.WEIGHT_16777216)]
        public const string Builtin_Features_Ftue_Standalone_Segment1_RoundsSummaries = "builtin/features/ftue/standalone/segment_1/rounds_summaries";

        [Package(Origin = "builtin/features/ftue/standalone/segment_2/rounds", Checkpoint = Checkpoints.WEIGHT_16777216)]
        public const string Builtin_Features_Ftue_Standalone_Segment2_Rounds = "builtin/features/ftue/standalone/segment_2/rounds";

        [Package(Origin = "builtin/features/ftue/standalone/segment_2/rounds_configs", Checkpoint = Checkpoints.WEIGHT_16777216)]
        public const string Builtin_Features_Ftue_Standalone_Segment2_RoundsConfigs = "builtin/features/ftue/standalone/segment_2/rounds_configs";

        [Package(Origin = "builtin/features/ftue/standalone/segment_2/rounds_summaries", Checkpoint = Checkpoints.WEIGHT_16777216)]
        public const string Builtin_Features_Ftue_Standalone_Segment2_RoundsSummaries = "builtin/features/ftue/standalone/segment_2/rounds_summaries";

        [Package(Origin = "builtin/features/ftue/standalone/sounds", Checkpoint = Checkpoints.WEIGHT_16777216)]
        public const string Builtin_Features_Ftue_Standalone_Sounds = "builtin/features/ftue/standalone/sounds";

        /// <summary>
        /// The four inventory packages each carry a different Checkpoint: 12352, 2322496, 5184 and
        /// 64. No single value covers the group.
        /// </summary>
        [Package(Origin = "builtin/features/inventory/collections_popup", Checkpoint = Checkpoints.WEIGHT_12352)]
        public const string Builtin_Features_Inventory_CollectionsPopup = "builtin/features/inventory/collections_popup";

        [Package(Origin = "builtin/features/inventory/inventory", Checkpoint = Checkpoints.WEIGHT_2322496)]
        public const string Builtin_Features_Inventory_Inventory = "builtin/features/inventory/inventory";

        /// <summary>
        /// FlagPathFormat below formats object names straight into this builtin folder:
        /// inventory_flags/{0}.object with red gives
        /// builtin/features/inventory/inventory_flags/red.object. FlagBundleId is a separate
        /// dynamic counterpart under dynamic/features/inventory/inventory_flags.
        /// </summary>
        [Package(Origin = "builtin/features/inventory/inventory_flags", Checkpoint = Checkpoints.WEIGHT_5184)]
        public const string Builtin_Features_Inventory_InventoryFlags = "builtin/features/inventory/inventory_flags";

        [Package(Origin = "builtin/features/inventory/inventory_flags_popup", Checkpoint = Checkpoints.WEIGHT_64)]
        public const string Builtin_Features_Inventory_InventoryFlagsPopup = "builtin/features/inventory/inventory_flags_popup";

        [Package(Origin = "builtin/features/milestones/milestone", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Milestones_Milestone = "builtin/features/milestones/milestone";

        [Package(Origin = "builtin/features/milestones/popups", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Milestones_Popups = "builtin/features/milestones/popups";

        /// <summary>
        /// Most shared popup packages use WEIGHT_2. The exceptions are bingo_points,
        /// convert_credits, invite_friends, postcard, purchase_confirmation and share_with_friends
        /// (WEIGHT_16), error, frame, multiple_session, oops, oops_var2 and service (WEIGHT_4),
        /// duplicate_collection_item_convert (WEIGHT_73728) and refund_collections
        /// (WEIGHT_2097152).
        /// </summary>
        [Package(Origin = "builtin/features/popups/shared/achievement_earned", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_AchievementEarned = "builtin/features/popups/shared/achievement_earned";

        [Package(Origin = "builtin/features/popups/shared/activate_boost", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_ActivateBoost = "builtin/features/popups/shared/activate_boost";

        [Package(Origin = "builtin/features/popups/shared/age_gate_exit", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_AgeGateExit = "builtin/features/popups/shared/age_gate_exit";

        [Package(Origin = "builtin/features/popups/shared/age_gate_proceed", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_AgeGateProceed = "builtin/features/popups/shared/age_gate_proceed";

        [Package(Origin = "builtin/features/popups/shared/bingo_points", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Popups_Shared_BingoPoints = "builtin/features/popups/shared/bingo_points";

        [Package(Origin = "builtin/features/popups/shared/collection_complete", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_CollectionComplete = "builtin/features/popups/shared/collection_complete";

        [Package(Origin = "builtin/features/popups/shared/collection_item_won", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_CollectionItemWon = "builtin/features/popups/shared/collection_item_won";

        [Package(Origin = "builtin/features/popups/shared/convert_credits", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Popups_Shared_ConvertCredits = "builtin/features/popups/shared/convert_credits";

        [Package(Origin = "builtin/features/popups/shared/disconection_message", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_DisconectionMessage = "builtin/features/popups/shared/disconection_message";

        /// <summary>
        /// This is one of the two shared popups with a large checkpoint value. The other is
        /// refund_collections.
        /// </summary>
        [Package(Origin = "builtin/features/popups/shared/duplicate_collection_item_convert", Checkpoint = Checkpoints.WEIGHT_73728)]
        public const string Builtin_Features_Popups_Shared_DuplicateCollectionItemConvert = "builtin/features/popups/shared/duplicate_collection_item_convert";

        [Package(Origin = "builtin/features/popups/shared/elite_welcome", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_EliteWelcome = "builtin/features/popups/shared/elite_welcome";

        [Package(Origin = "builtin/features/popups/shared/error", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Features_Popups_Shared_Error = "builtin/features/popups/shared/error";

        [Package(Origin = "builtin/features/popups/shared/error_small", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_ErrorSmall = "builtin/features/popups/shared/error_small";

        [Package(Origin = "builtin/features/popups/shared/featured", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_Featured = "builtin/features/popups/shared/featured";

        [Package(Origin = "builtin/features/popups/shared/frame", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Features_Popups_Shared_Frame = "builtin/features/popups/shared/frame";

        [Package(Origin = "builtin/features/popups/shared/frame_brown", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_FrameBrown = "builtin/features/popups/shared/frame_brown";

        [Package(Origin = "builtin/features/popups/shared/free_round", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_FreeRound = "builtin/features/popups/shared/free_round";

        [Package(Origin = "builtin/features/popups/shared/friend_not_in_city", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_FriendNotInCity = "builtin/features/popups/shared/friend_not_in_city";

        [Package(Origin = "builtin/features/popups/shared/fullscreen_featured", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_FullscreenFeatured = "builtin/features/popups/shared/fullscreen_featured";

        [Package(Origin = "builtin/features/popups/shared/generic", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_Generic = "builtin/features/popups/shared/generic";

        [Package(Origin = "builtin/features/popups/shared/gift_not_sent", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_GiftNotSent = "builtin/features/popups/shared/gift_not_sent";

        [Package(Origin = "builtin/features/popups/shared/incentives", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_Incentives = "builtin/features/popups/shared/incentives";

        [Package(Origin = "builtin/features/popups/shared/invite_friends", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Popups_Shared_InviteFriends = "builtin/features/popups/shared/invite_friends";

        [Package(Origin = "builtin/features/popups/shared/level_up", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_LevelUp = "builtin/features/popups/shared/level_up";

        [Package(Origin = "builtin/features/popups/shared/logout", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_Logout = "builtin/features/popups/shared/logout";

        [Package(Origin = "builtin/features/popups/shared/merge", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_Merge = "builtin/features/popups/shared/merge";

        [Package(Origin = "builtin/features/popups/shared/multiple_session", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Features_Popups_Shared_MultipleSession = "builtin/features/popups/shared/multiple_session";

        [Package(Origin = "builtin/features/popups/shared/new_city", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_NewCity = "builtin/features/popups/shared/new_city";

        [Package(Origin = "builtin/features/popups/shared/one_connect_logout", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_OneConnectLogout = "builtin/features/popups/shared/one_connect_logout";

        [Package(Origin = "builtin/features/popups/shared/oops", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Features_Popups_Shared_Oops = "builtin/features/popups/shared/oops";

        [Package(Origin = "builtin/features/popups/shared/oops_var2", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Features_Popups_Shared_OopsVar2 = "builtin/features/popups/shared/oops_var2";

        [Package(Origin = "builtin/features/popups/shared/paypal", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_Paypal = "builtin/features/popups/shared/paypal";

        [Package(Origin = "builtin/features/popups/shared/postcard", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Popups_Shared_Postcard = "builtin/features/popups/shared/postcard";

        [Package(Origin = "builtin/features/popups/shared/purchase_confirmation", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Popups_Shared_PurchaseConfirmation = "builtin/features/popups/shared/purchase_confirmation";

        [Package(Origin = "builtin/features/popups/shared/rally_progress", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_RallyProgress = "builtin/features/popups/shared/rally_progress";

        [Package(Origin = "builtin/features/popups/shared/refund", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_Refund = "builtin/features/popups/shared/refund";

        [Package(Origin = "builtin/features/popups/shared/refund_collections", Checkpoint = Checkpoints.WEIGHT_2097152)]
        public const string Builtin_Features_Popups_Shared_RefundCollections = "builtin/features/popups/shared/refund_collections";

        [Package(Origin = "builtin/features/popups/shared/room_locked", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_RoomLocked = "builtin/features/popups/shared/room_locked";

        [Package(Origin = "builtin/features/popups/shared/round_summary", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_RoundSummary = "builtin/features/popups/shared/round_summary";

        [Package(Origin = "builtin/features/popups/shared/service", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Features_Popups_Shared_Service = "builtin/features/popups/shared/service";

        [Package(Origin = "builtin/features/popups/shared/share_with_friends", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_Popups_Shared_ShareWithFriends = "builtin/features/popups/shared/share_with_friends";

        [Package(Origin = "builtin/features/popups/shared/update_now", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Popups_Shared_UpdateNow = "builtin/features/popups/shared/update_now";

        /// <summary>
        /// The two quest packages use different checkpoints, WEIGHT_32768 for the v2 completion
        /// popup and WEIGHT_128 for quests. They are unrelated to Builtin_Hud_Quests, which uses
        /// WEIGHT_4.
        /// </summary>
        [Package(Origin = "builtin/features/quests/quest_complete_v2", Checkpoint = Checkpoints.WEIGHT_32768)]
        public const string Builtin_Features_Quests_QuestCompleteV2 = "builtin/features/quests/quest_complete_v2";

        [Package(Origin = "builtin/features/quests/quests", Checkpoint = Checkpoints.WEIGHT_128)]
        public const string Builtin_Features_Quests_Quests = "builtin/features/quests/quests";

        [Package(Origin = "builtin/features/star_progress_indicator", Checkpoint = Checkpoints.WEIGHT_4160)]
        public const string Builtin_Features_StarProgressIndicator = "builtin/features/star_progress_indicator";

        /// <summary>
        /// Tournament rankings and start share WEIGHT_1024, redeem uses WEIGHT_2048, and rules uses
        /// WEIGHT_2. The dynamic PlayerTournament templates further down live under
        /// dynamic/features/tournament, not under this builtin folder.
        /// </summary>
        [Package(Origin = "builtin/features/tournaments/rankings", Checkpoint = Checkpoints.WEIGHT_1024)]
        public const string Builtin_Features_Tournaments_Rankings = "builtin/features/tournaments/rankings";

        [Package(Origin = "builtin/features/tournaments/redeem", Checkpoint = Checkpoints.WEIGHT_2048)]
        public const string Builtin_Features_Tournaments_Redeem = "builtin/features/tournaments/redeem";

        [Package(Origin = "builtin/features/tournaments/rules", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Tournaments_Rules = "builtin/features/tournaments/rules";

        [Package(Origin = "builtin/features/tournaments/start", Checkpoint = Checkpoints.WEIGHT_1024)]
        public const string Builtin_Features_Tournaments_Start = "builtin/features/tournaments/start";

        [Package(Origin = "builtin/features/user_avatar", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_UserAvatar = "builtin/features/user_avatar";

        [Package(Origin = "builtin/features/video_player", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Features_VideoPlayer = "builtin/features/video_player";

        /// <summary>
        /// WooWheelScene further down names builtin/features/woo/wheel_scene.object, a file inside
        /// this package's folder, written as a full literal path.
        /// </summary>
        [Package(Origin = "builtin/features/woo", Checkpoint = Checkpoints.WEIGHT_2)]
        public const string Builtin_Features_Woo = "builtin/features/woo";

        /// <summary>
        /// HUD packages mostly use WEIGHT_16 or WEIGHT_4. featured_menu (WEIGHT_256) and friends
        /// (WEIGHT_512) are the two exceptions.
        /// </summary>
        [Package(Origin = "builtin/hud/alert_dailyspin", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Hud_AlertDailyspin = "builtin/hud/alert_dailyspin";

        [Package(Origin = "builtin/hud/alert_spot", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Hud_AlertSpot = "builtin/hud/alert_spot";

        [Package(Origin = "builtin/hud/alert_tournament", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Hud_AlertTournament = "builtin/hud/alert_tournament";

        [Package(Origin = "builtin/hud/daily_bonus", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Hud_DailyBonus = "builtin/hud/daily_bonus";

        [Package(Origin = "builtin/hud/download_prompt", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Hud_DownloadPrompt = "builtin/hud/download_prompt";

        [Package(Origin = "builtin/hud/featured_menu", Checkpoint = Checkpoints.WEIGHT_256)]
        public const string Builtin_Hud_FeaturedMenu = "builtin/hud/featured_menu";

        [Package(Origin = "builtin/hud/friends", Checkpoint = Checkpoints.WEIGHT_512)]
        public const string Builtin_Hud_Friends = "builtin/hud/friends";

        [Package(Origin = "builtin/hud/gifts", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Hud_Gifts = "builtin/hud/gifts";

        [Package(Origin = "builtin/hud/map", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Hud_Map = "builtin/hud/map";

        [Package(Origin = "builtin/hud/map_clouds", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Hud_MapClouds = "builtin/hud/map_clouds";

        [Package(Origin = "builtin/hud/quests", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Hud_Quests = "builtin/hud/quests";

        [Package(Origin = "builtin/hud/side_ftue", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Hud_SideFtue = "builtin/hud/side_ftue";

        [Package(Origin = "builtin/hud/slideout_notification", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Hud_SlideoutNotification = "builtin/hud/slideout_notification";

        [Package(Origin = "builtin/hud/tooltips", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Hud_Tooltips = "builtin/hud/tooltips";

        [Package(Origin = "builtin/hud/tournament", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Hud_Tournament = "builtin/hud/tournament";

        [Package(Origin = "builtin/hud/tutorial", Checkpoint = Checkpoints.WEIGHT_16)]
        public const string Builtin_Hud_Tutorial = "builtin/hud/tutorial";

        /// <summary>
        /// Init, loading and splash share WEIGHT_4. DefaultSplashScene below is a bare file name
        /// with no folder, so it does not point into builtin/splash by itself.
        /// </summary>
        [Package(Origin = "builtin/init", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Init = "builtin/init";

        [Package(Origin = "builtin/loading", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Loading = "builtin/loading";

        /// <summary>
        /// Every builtin/slots entry uses WEIGHT_8192. The v2 and no_bww variants of the bottom and
        /// top UI are sibling packages with their own folders, not subfolders of the plain ones.
        /// </summary>
        [Package(Origin = "builtin/slots/bottom_ui", Checkpoint = Checkpoints.WEIGHT_8192)]
        public const string Builtin_Slots_BottomUi = "builtin/slots/bottom_ui";

        [Package(Origin = "builtin/slots/bottom_ui_no_bww", Checkpoint = Checkpoints.WEIGHT_8192)]
        public const string Builtin_Slots_BottomUiNoBww = "builtin/slots/bottom_ui_no_bww";

        [Package(Origin = "builtin/slots/bottom_ui_v2", Checkpoint = Checkpoints.WEIGHT_8192)]
        public const string Builtin_Slots_BottomUiV2 = "builtin/slots/bottom_ui_v2";

        [Package(Origin = "builtin/slots/layout", Checkpoint = Checkpoints.WEIGHT_8192)]
        public const string Builtin_Slots_Layout = "builtin/slots/layout";

        [Package(Origin = "builtin/slots/popups/bonus_rescue", Checkpoint = Checkpoints.WEIGHT_8192)]
        public const string Builtin_Slots_Popups_BonusRescue = "builtin/slots/popups/bonus_rescue";

        [Package(Origin = "builtin/slots/popups/piggy_breaking", Checkpoint = Checkpoints.WEIGHT_8192)]
        public const string Builtin_Slots_Popups_PiggyBreaking = "builtin/slots/popups/piggy_breaking";

        [Package(Origin = "builtin/slots/popups/respin", Checkpoint = Checkpoints.WEIGHT_8192)]
        public const string Builtin_Slots_Popups_Respin = "builtin/slots/popups/respin";

        [Package(Origin = "builtin/slots/sounds", Checkpoint = Checkpoints.WEIGHT_8192)]
        public const string Builtin_Slots_Sounds = "builtin/slots/sounds";

        [Package(Origin = "builtin/slots/top_ui", Checkpoint = Checkpoints.WEIGHT_8192)]
        public const string Builtin_Slots_TopUi = "builtin/slots/top_ui";

        [Package(Origin = "builtin/slots/top_ui_v2", Checkpoint = Checkpoints.WEIGHT_8192)]
        public const string Builtin_Slots_TopUiV2 = "builtin/slots/top_ui_v2";

        [Package(Origin = "builtin/splash", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Builtin_Splash = "builtin/splash";

        [Package(Origin = "common/common", Checkpoint = Checkpoints.WEIGHT_4)]
        public const string Common_Common = "";

        /// <summary>
        /// From here on, most constants carry no Package attribute. They are file names, fixed
        /// paths and templates; package entries only resume with the external ones near the end. A
        /// const value is copied into each assembly that references it at compile time, so changing
        /// one means rebuilding its callers.
        /// </summary>
        public const string PackageBip = "package.bip";
        /// <summary>
        /// GetFeatureModDauberPath appends this extension, leading dot included, to a bare dauber
        /// name. Callers of that helper therefore pass the name without any extension.
        /// </summary>
        public const string SceneObjectExtension = ".object";
        /// <summary>
        /// SceneObject is reused by value in DynamicSplashScene and as the file name in
        /// GetExternalMinigamePath. Changing it moves both.
        /// </summary>
        public const string SceneObject = "scene.object";

        /// <summary>
        /// This is a full path into the Builtin_DebugFont folder, unlike ConsolasFont, which is a
        /// bare file name with no folder.
        /// </summary>
        public const string DebugFont = "builtin/debug_font/WhiteBlackDebugFont.fnt";
        public const string ConsolasFont = "Consolas.ttf";

        /// <summary>
        /// The value is computed once during type initialization by GetBingoCardObjectFullPath,
        /// giving builtin/bingo/card/bingo.object. It is static readonly rather than const because
        /// a const initializer cannot call a method. Its initializer reads only consts, so its
        /// position among the static fields does not change the result.
        /// </summary>
        public static readonly string GoodBingoAnimationPath = GetBingoCardObjectFullPath("bingo.object");

        /// <summary>
        /// These are full literal paths, not joins onto Builtin_Features_Badges_FreeRound or
        /// Builtin_Features_Badges_Sale. Renaming those package folders leaves these three
        /// unchanged.
        /// </summary>
        public static readonly string FreeRoundBadgePath = "builtin/features/badges/free_round/badge_free_round.object";
        public static readonly string FreeRoundRewardBadgePath = "builtin/features/badges/free_round/postcard_badge.object";
        public static readonly string SaleBadgePath = "builtin/features/badges/sale/badge_sale.object";

        /// <summary>
        /// DefaultSplashScene is a bare object name. DynamicSplashPath is a folder name without
        /// slashes. DynamicSplashScene takes the value of SceneObject, so it is scene.object.
        /// </summary>
        public const string DefaultSplashScene = "background.object";
        public const string DynamicSplashPath = "SplashScreen";
        public const string DynamicSplashScene = SceneObject;

        /// <summary>
        /// This template takes two arguments, a section folder and then a city id: bingo and 5 give
        /// dynamic/bingo/city_5/postcard_map/postcard.object. CityPostcardMapPathFormat further
        /// down holds the same string. SmallPostcardAssetPathFormat likewise matches
        /// CityPostcardSmallPathFormat.
        /// </summary>
        public const string PostcardAssetPathFormat = "dynamic/{0}/city_{1}/postcard_map/postcard.object";
        public const string SmallPostcardAssetPathFormat = "dynamic/{0}/city_{1}/postcard_small/postcard_small.object";
        /// <summary>
        /// This formats PostcardAssetPathFormat with bingo for {0} and the literal text {0} for
        /// {1}. string.Format copies argument text verbatim rather than parsing it, so the result,
        /// dynamic/bingo/city_{0}/postcard_map/postcard.object, is itself a one-slot template.
        /// Callers fill it with just a city id.
        /// </summary>
        public static readonly string BingoPostcardPathFormat = string.Format(PostcardAssetPathFormat, "bingo", "{0}");

        /// <summary>
        /// The flag, achievement and avatar frame templates each take one id and point at one
        /// object file. For example, AvatarFramePathFormat with gold gives
        /// dynamic/features/frames/gold/frame.object.
        /// </summary>
        public const string FlagPathFormat = "builtin/features/inventory/inventory_flags/{0}.object";
        public const string AchievementPathFormat = "dynamic/features/achievements/{0}/scene.object";
        public const string AvatarFramePathFormat = "dynamic/features/frames/{0}/frame.object";

        /// <summary>
        /// Collections and daubers follow the same one-slot shape. CustomDauberPathFormat with star
        /// gives dynamic/features/daubers/star/dauber.object, a different folder from the per-mod
        /// daubers built by GetFeatureModDauberPath.
        /// </summary>
        public const string CollectionItemPathFormat = "dynamic/features/collections/{0}/collection.object";

        public const string CustomDauberPathFormat = "dynamic/features/daubers/{0}/dauber.object";

        /// <summary>
        /// BingoCityTitlePathFormat takes a city id, so 3 gives
        /// dynamic/bingo/city_3/title/title.object. HudPathFormat takes a HUD element folder name
        /// and ends at that folder, with no object file.
        /// </summary>
        public const string BingoCityTitlePathFormat = "dynamic/bingo/city_{0}/title/title.object";
        public const string HudPathFormat = "dynamic/hud/{0}";

        #region Milestones

        /// <summary>
        /// These milestone constants have no slots; each is a fixed folder. The tutorial one sits
        /// under dynamic/features/tutorial rather than under the milestones folder.
        /// </summary>
        public const string MapMilestoneTooltips = "dynamic/features/milestones/tooltips";
        public const string MapMilestonesTutorial = "dynamic/features/tutorial/milestones";
        public const string MapMilestonesRules = "dynamic/features/milestones/rules_page";
        public const string MapMilestonePopups = "dynamic/features/milestones/popups";
        public const string MapMilestoneInfo = "dynamic/features/milestones/info";

        #endregion

        /// <summary>
        /// BingoCitySoundsPathFormat takes a city id, and BingoRoomSoundPath is a full builtin file
        /// path. The remaining four sound constants are bare file names with no folder of their
        /// own.
        /// </summary>
        public const string BingoCitySoundsPathFormat = "dynamic/bingo/city_{0}/sounds/sounds.object";
        public const string BingoRoomSoundPath = "builtin/bingo/sounds.object";
        public const string CommonSoundsPath = "sounds.object";
        public const string SoundsCustomObjectPath = "sounds_ordinary.object";
        public const string SoundsSuperObjectPath = "sounds_super.object";
        public const string CommonSummarySoundsPath = "summary_sounds.object";

        /// <summary>
        /// Background, card background and ball all take a city id as their only slot.
        /// BallPathFormat ends at a folder rather than an object file.
        /// </summary>
        public const string BackgroundPathFormat = "dynamic/bingo/city_{0}/background/background.object";
        public const string CardBackgroundPathFormat = "dynamic/bingo/city_{0}/card/card.object";
        /// <summary>
        /// This is a file directly under builtin/bingo, beside the builtin/bingo/card package
        /// folder rather than inside it.
        /// </summary>
        public const string DefaultCardBackgroundPath = "builtin/bingo/card.object";
        public const string BallPathFormat = "dynamic/bingo/city_{0}/ball";

        /// <summary>
        /// This takes an animation folder name and uses the same bingo.object file name as
        /// GoodBingoAnimationPath, which points into the builtin card folder instead.
        /// </summary>
        public const string CustomGoodBingoAnimationPathFormat = "dynamic/features/bingo_modules/bingo_animations/{0}/bingo.object";

        /// <summary>
        /// The suffixes in this group mix Template, Format, BundleIdTemplate and BundleIdFormat;
        /// what matters is the slot count. FeaturesModsBundleIdTemplate and HeaderBundleIdTemplate
        /// take one slot, and FeaturesModsPathTemplate takes a mod folder and an object file, which
        /// GetFeatureModFullPath fills.
        /// </summary>
        public const string FeaturesModsBundleIdTemplate = "dynamic/features/bingo_modules/feature_mods/{0}";
        public const string HeaderBundleIdTemplate = "dynamic/features/bingo_modules/bcs_modules/header/{0}";
        public const string FeaturesModsPathTemplate = "dynamic/features/bingo_modules/feature_mods/{0}/{1}";
        /// <summary>
        /// The _external suffix is attached to the first argument, so mod bonus gives
        /// feature_mods/bonus_external/. The bundle id form adds an asset folder as {1}, and the
        /// path form adds an object file as {2}, giving for example
        /// feature_mods/bonus_external/minigame/scene.object.
        /// </summary>
        public const string FeaturesModsExternalBundleIdFormat = "dynamic/features/bingo_modules/feature_mods/{0}_external/{1}";
        public const string FeaturesModsExternalPathFormat = "dynamic/features/bingo_modules/feature_mods/{0}_external/{1}/{2}";
        /// <summary>
        /// The daub-o-meter bundle id takes one folder. The path template adds an object file,
        /// which GetDaubOMeterFullPath fills. BlackOutPathTemplate has the same two-slot shape
        /// under a blackout folder.
        /// </summary>
        public const string DaubOMeterBundleIdFormat = "dynamic/features/bingo_modules/daub_o_meters/{0}";
        public const string DaubOMeterPathTemplate = "dynamic/features/bingo_modules/daub_o_meters/{0}/{1}";
        public const string BlackOutPathTemplate = "dynamic/features/bingo_modules/blackout/{0}/{1}";
        /// <summary>
        /// Dice meta takes one folder and ends at the dice_meta subfolder. The pre-round variant
        /// goes through dice_meta_external/pre_round_elements under that same folder.
        /// </summary>
        public const string DiceMetaPathTemplate = "dynamic/features/bingo_modules/dice_meta/{0}/dice_meta";
        public const string DiceMetaPreRoundPathTemplate = "dynamic/features/bingo_modules/dice_meta/{0}/dice_meta_external/pre_round_elements";
        /// <summary>
        /// This builds the same string as FeaturesModsExternalBundleIdFormat filled with the mod
        /// name and seasonal_powerup_icon. For example, x gives
        /// dynamic/features/bingo_modules/feature_mods/x_external/seasonal_powerup_icon either way.
        /// </summary>
        public const string FeaturesSeasonalPowerUpPathTemplate = "dynamic/features/bingo_modules/feature_mods/{0}_external/seasonal_powerup_icon";
        /// <summary>
        /// ExplanationVideoPathTemplate takes a folder and an object. The tooltip constant next to
        /// it has no slot.
        /// </summary>
        public const string ExplanationVideoPathTemplate = "dynamic/features/bingo_modules/explanation_video/{0}/{1}";
        public const string ExplanationVideoTooltipPathTemplate = "dynamic/features/bingo_modules/explanation_video/tooltip";
        /// <summary>
        /// BadBingoPathTemplate sits directly under dynamic/features, outside bingo_modules, unlike
        /// the templates around it.
        /// </summary>
        public const string BadBingoPathTemplate = "dynamic/features/bad_bingo_with_timer/{0}";
        public const string PreviewCardsPathTemplate = "dynamic/features/bingo_modules/preview_cards/{0}";
        /// <summary>
        /// GetMinigamePath uses this as the object name. HeartsOrSpadesMiniGameObject further down
        /// holds the same text as a separate constant.
        /// </summary>
        public const string MinigameDefaultObject = "minigame.object";
        public const string ShadowCardsPathTemplate = "dynamic/features/bingo_modules/shadow_cards/{0}";
        /// <summary>
        /// This fixed path is what FeaturesModsBundleIdTemplate would give for big_win_jackpot:
        /// dynamic/features/bingo_modules/feature_mods/big_win_jackpot.
        /// </summary>
        public const string JackpotIndicatorPath = "dynamic/features/bingo_modules/feature_mods/big_win_jackpot";

        /// <summary>
        /// The method appends SceneObjectExtension to the dauber name and hands the result to
        /// GetFeatureModFullPath. Mod bonus and dauber star give
        /// dynamic/features/bingo_modules/feature_mods/bonus/star.object. A null dauberName
        /// concatenates as empty, leaving just .object as the file name.
        /// </summary>
        public static string GetFeatureModDauberPath(string modName, string dauberName)
        {
            var objectName = dauberName + SceneObjectExtension;
            return GetFeatureModFullPath(modName, objectName);
        }

        /// <summary>
        /// This fills FeaturesModsPathTemplate with the mod folder and then the object name,
        /// appending nothing. objectName must already carry its extension. string.Format writes
        /// null arguments as empty text rather than throwing, which yields a path with an empty
        /// segment.
        /// </summary>
        public static string GetFeatureModFullPath(string modName, string objectName)
        {
            return string.Format(FeaturesModsPathTemplate, modName, objectName);
        }

        /// <summary>
        /// This uses the same template as GetFeatureModFullPath with minigame.object as the object,
        /// so skin cats gives dynamic/features/bingo_modules/feature_mods/cats/minigame.object.
        /// Calling GetFeatureModFullPath(skinName, MinigameDefaultObject) returns the identical
        /// string.
        /// </summary>
        public static string GetMinigamePath(string skinName)
        {
            return string.Format(FeaturesModsPathTemplate, skinName, MinigameDefaultObject);
        }

        /// <summary>
        /// This fills the three-slot external template with minigame as the asset folder and
        /// SceneObject as the file. Skin cats gives
        /// dynamic/features/bingo_modules/feature_mods/cats_external/minigame/scene.object, a
        /// different folder and file name from GetMinigamePath.
        /// </summary>
        public static string GetExternalMinigamePath(string skinName)
        {
            return string.Format(FeaturesModsExternalPathFormat, skinName, "minigame", SceneObject);
        }

        /// <summary>
        /// This is the general form of GetExternalMinigamePath. Passing minigame and SceneObject as
        /// the last two arguments returns the same string that helper builds.
        /// </summary>
        public static string GetFeatureModExternalFullPath(string modName, string externalAssetName, string objectName)
        {
            return string.Format(FeaturesModsExternalPathFormat, modName, externalAssetName, objectName);
        }

        /// <summary>
        /// Mod spring and object meter.object give
        /// dynamic/features/bingo_modules/daub_o_meters/spring/meter.object. The object name is
        /// used as given, with no extension added.
        /// </summary>
        public static string GetDaubOMeterFullPath(string modName, string objectName)
        {
            return string.Format(DaubOMeterPathTemplate, modName, objectName);
        }

        /// <summary>
        /// Mod spring and object board.object give
        /// dynamic/features/bingo_modules/blackout/spring/board.object.
        /// </summary>
        public static string GetBlackOutFullPath(string modName, string objectName)
        {
            return string.Format(BlackOutPathTemplate, modName, objectName);
        }
        /// <summary>
        /// This joins with a literal slash instead of a template. An objectName that already starts
        /// with a slash produces a double slash in the result.
        /// </summary>
        public static string GetWildDaubFullPath(string objectName)
        {
            return Builtin_Bingo_BingoModules_PowerUps_WildDaub + "/" + objectName;
        }
        /// <summary>
        /// This has the same body as GetBingoCardObjectFullPath, so the two always return equal
        /// strings for equal input.
        /// </summary>
        public static string GetCardElementFullPath(string objectName)
        {
            return Builtin_Bingo_Card + "/" + objectName;
        }
        /// <summary>
        /// GoodBingoAnimationPath is computed with this helper during type initialization, from
        /// bingo.object.
        /// </summary>
        public static string GetBingoCardObjectFullPath(string objectName)
        {
            return Builtin_Bingo_Card + "/" + objectName;
        }
        /// <summary>
        /// This joins onto the builtin secret key package folder. DynamicSecretKeyPathFormat
        /// further down points at a separate dynamic folder.
        /// </summary>
        public static string GetSecretKeyObjectFullPath(string objectName)
        {
            return Builtin_Bingo_BingoModules_SecretKey + "/" + objectName;
        }
        /// <summary>
        /// This joins onto the chest0 package only. Objects in chest1 to chest6 are reached through
        /// DefaultBffChestPathFormat, which takes the chest number as {0} and the object as {1}.
        /// </summary>
        public static string GetChestFullPath(string objectName)
        {
            return Builtin_Bingo_BingoModules_Chests_Chest0 + "/" + objectName;
        }

        /// <summary>
        /// The template takes three slots: city id first, then two folder or file names. City 2
        /// with reels and a.object gives dynamic/slots/city_2/reels/a.object.
        /// </summary>
        public const string SlotDefaultPathFormat = "dynamic/slots/city_{0}/{1}/{2}";

        /// <summary>
        /// The template supplies the .object extension, so scene must be passed without one. Asset
        /// gold and scene popup give
        /// dynamic/features/elements/rewards/reward_containers/gold/popup.object. The template is a
        /// const declared further down, which C# allows because const references do not depend on
        /// declaration order.
        /// </summary>
        public static string GetRewardContainerCustomAssetFullPath(string asset, string scene)
        {
            return string.Format(RewardContainerCustomAssetPathFormat, asset, scene);
        }

        /// <summary>
        /// This overload fixes the scene to scene, so asset gold gives
        /// dynamic/features/elements/rewards/reward_containers/gold/scene.object.
        /// </summary>
        public static string GetRewardContainerCustomAssetFullPath(string asset)
        {
            return string.Format(RewardContainerCustomAssetPathFormat, asset, "scene");
        }

        /// <summary>
        /// The bingo and slots map section templates each take a section name and end at its
        /// folder.
        /// </summary>
        public const string BingoMapSectionScenePathFormat = "dynamic/maps/bingo/{0}";
        public const string SlotsMapSectionScenePathFormat = "dynamic/maps/slots/{0}";
        /// <summary>
        /// These city templates take a section folder such as bingo as {0} and a city id as {1}.
        /// bingo and 4 give dynamic/bingo/city_4/dock_icon/collection.object. The small and map
        /// entries repeat the strings of SmallPostcardAssetPathFormat and PostcardAssetPathFormat.
        /// </summary>
        public const string CityDockIconPathFormat = "dynamic/{0}/city_{1}/dock_icon/collection.object";
        public const string CityPostcardSmallPathFormat = "dynamic/{0}/city_{1}/postcard_small/postcard_small.object";
        public const string CityPostcardTallPathFormat = "dynamic/{0}/city_{1}/postcard_tall/postcard_tall.object";
        public const string CityPostcardMapPathFormat = "dynamic/{0}/city_{1}/postcard_map/postcard.object";
        public const string CityPostcardEventPathFormat = "dynamic/{0}/city_{1}/postcard_event/postcard.object";

        /// <summary>
        /// The betting and slots minigame bundles and the wait-rack tips each take one folder under
        /// dynamic/features/bingo_modules.
        /// </summary>
        public const string BettingMiniGameBundlePathFormat = "dynamic/features/bingo_modules/minigames/betting_game/{0}";
        public const string SlotsMiniGameBundlePathFormat = "dynamic/features/bingo_modules/minigames/slots_game/{0}";
        public const string WaitRackTipsBundleIdTemplate = "dynamic/features/bingo_modules/wait_rack_tips/{0}";

        /// <summary>
        /// This holds the same text as Builtin_Bingo_BingoModules_Chests_Chest0 but is a separate
        /// literal. Editing one does not change the other.
        /// </summary>
        public const string DefaultChestPath = "builtin/bingo/bingo_modules/chests/chest0";

        /// <summary>
        /// DefaultBffChestPathFormat takes a chest number and an object: 2 and lid.object give
        /// builtin/bingo/bingo_modules/chests/chest2/lid.object, inside the Chest2 package folder.
        /// The external form takes a chest folder name under dynamic/features instead of a number.
        /// </summary>
        public const string DefaultBffChestPathFormat = "builtin/bingo/bingo_modules/chests/chest{0}/{1}";
        public const string ExternalBffChestPathFormat = "dynamic/features/bingo_modules/chests/{0}/{1}";

        /// <summary>
        /// Decorations take a decoration folder and an object name, both supplied by the caller.
        /// </summary>
        public const string ChestsDecorationPathFormat = "dynamic/features/bingo_modules/chests_decorations/{0}/{1}";

        /// <summary>
        /// Big wins, the secret key and the decoration templates take one folder each.
        /// JackpotWheelPath has no slot.
        /// </summary>
        public const string DynamicSecretKeyPathFormat = "dynamic/features/bingo_modules/secret_key/{0}";

        public const string BigWinPathFormat = "dynamic/features/bingo_modules/big_wins/{0}";

        public const string JackpotWheelPath = "dynamic/features/bingo_modules/jackpot/epic_wheel";

        /// <summary>
        /// TriviaRemoteAssetsFolder is a bare folder name. HeartsOrSpadesDauberNameObject has no
        /// extension, which fits GetFeatureModDauberPath since that helper adds .object itself.
        /// HeartsOrSpadesMiniGameObject already ends in .object.
        /// </summary>
        public const string TriviaRemoteAssetsFolder = "trivia";
        public const string HeartsOrSpadesMiniGameObject = "minigame.object";
        public const string HeartsOrSpadesDauberNameObject = "hearts_or_spades_dauber";

        /// <summary>
        /// The tutorial page template sits under the External_Features_GiftCenter_Tutorial package
        /// folder. Page 1 gives external/features/gift_center/tutorial/page_1.object.
        /// </summary>
        public const string GiftCenterTutorialPage = "external/features/gift_center/tutorial/page_{0}.object";

        /// <summary>
        /// This is a full literal path into the Builtin_Features_Woo package folder.
        /// </summary>
        public const string WooWheelScene = "builtin/features/woo/wheel_scene.object";

        /// <summary>
        /// These are private building blocks. MetaChallengePathMainPart, ending in {0}/main/, is
        /// the prefix concatenated into the public meta challenge templates below, so each of those
        /// takes the challenge id as its only slot.
        /// </summary>
        const string MetaChallengePath = "dynamic/features/meta_challenge/";
        const string MetaChallengePathFormat = "dynamic/features/meta_challenge/{0}/";
        const string MetaChallengePathMainPart = "dynamic/features/meta_challenge/{0}/main/";

        /// <summary>
        /// With challenge spring this expands to
        /// dynamic/features/meta_challenge/spring/main/fd_icon/scene.object. The next four follow
        /// the same pattern with their own subfolders.
        /// </summary>
        public const string MetaChallengeFeaturedDockIconPathFormat = MetaChallengePathMainPart + "fd_icon/scene.object";
        public const string MetaChallengeMainPageContentPathFormat = MetaChallengePathMainPart + "main_page/scene.object";
        public const string MetaChallengeRulesPageContentPathFormat = MetaChallengePathMainPart + "rules_page/scene.object";
        public const string MetaChallengeRoundCompletePopupPathFormat = MetaChallengePathMainPart + "lot_complete/round_complete.object";
        public const string MetaChallengeEventCompletePopupPathFormat = MetaChallengePathMainPart + "lot_complete/event_complete.object";
        /// <summary>
        /// This ends with a slash, so names are appended directly after formatting. The dice reward
        /// icon entry below is named Path yet still holds the {0} challenge slot.
        /// </summary>
        public const string MetaChallengeBingoFeatureModsPath = MetaChallengePathMainPart + "bingo_mod/";
        public const string MetaChallengeRewardIconsPathFormat = MetaChallengePathMainPart + "reward_icon/scene.object";
        public const string DiceMetaChallengeProgressPointsRewardIconPath = MetaChallengePathMainPart + "reward_icon/reward_bell.object";
        /// <summary>
        /// This gift center template is not built on the main/ prefix; its {0} sits under a gc
        /// folder, so spring gives dynamic/features/meta_challenge/gc/spring/scene.object.
        /// </summary>
        public const string MetaChallengeGiftCenterRewardsPathFormat = "dynamic/features/meta_challenge/gc/{0}/scene.object";
        public const string MetaChallengePreRoundBundlePathFormat = MetaChallengePathMainPart + "pre_round_elements";

        /// <summary>
        /// These two end at folders without a trailing slash. With spring, DiceMetaMinigamePart
        /// gives dynamic/features/meta_challenge/spring/main/minigame.
        /// </summary>
        public const string DiceMetaMinigamePart = MetaChallengePathMainPart + "minigame";
        public const string DiceMetaTutorialPart = MetaChallengePathMainPart + "rules_page";

        public const string ReskinnableBoostIconCommonPath = "dynamic/features/bingo_modules/boosts/general";

        /// <summary>
        /// AlbumPathFormat ends with a slash and holds the album id slot. Every private album
        /// prefix below is built from it, so the id always lands right after albums/. For album
        /// nature, AlbumMainLayoutSetPagePathFormat expands to
        /// dynamic/features/albums/nature/main/layout/set_page/.
        /// </summary>
        const string AlbumPathFormat = "dynamic/features/albums/{0}/";

        const string AlbumPathMainPart = "main/";
        const string AlbumFeaturedDockPathFormat = AlbumPathFormat + AlbumPathMainPart + "fd_icon/";
        const string AlbumMainLayoutPathFormat = AlbumPathFormat + AlbumPathMainPart + "layout/";
        const string AlbumMainLayoutSetPagePathFormat = AlbumMainLayoutPathFormat + "set_page/";
        /// <summary>
        /// The crafting page prefix sits beside set_page under the same main/layout/ folder.
        /// </summary>
        const string AlbumCraftingPagePathFormat = AlbumMainLayoutPathFormat + "crafting_page/";

        /// <summary>
        /// The complete, badge and templates prefixes sit directly under the album id, not under
        /// main/.
        /// </summary>
        const string AlbumCompletePathFormat = AlbumPathFormat + "complete/";

        const string AlbumBadgePathFormat = AlbumPathFormat + "badge/";
        const string AlbumStickerTemplatesPathFormat = AlbumPathFormat + "templates/";

        /// <summary>
        /// With album nature this gives dynamic/features/albums/nature/main/fd_icon/scene.object.
        /// </summary>
        public const string AlbumFeaturedDockIconPathFormat = AlbumFeaturedDockPathFormat + "scene.object";

        /// <summary>
        /// The common bundle id ends without a slash, at dynamic/features/albums/{0}/main/common.
        /// The container and page templates that follow each end at a scene.object file under
        /// main/layout/.
        /// </summary>
        public const string AlbumMainLayoutCommonBundleIdFormat = AlbumPathFormat + AlbumPathMainPart + "common";
        public const string AlbumContainerPathFormat = AlbumMainLayoutPathFormat + "container/scene.object";
        public const string AlbumMainPageContentPathFormat = AlbumMainLayoutPathFormat + "main_page/scene.object";
        public const string AlbumTutorialPagePathFormat = AlbumMainLayoutPathFormat + "rules_page/scene.object";
        public const string AlbumCraftingTutorialPagePathFormat = AlbumMainLayoutPathFormat + "rules_crafting_page/scene.object";
        public const string AlbumSetPageContentPathFormat = AlbumMainLayoutSetPagePathFormat + "scene.object";
        /// <summary>
        /// string.Format treats only brace pairs as placeholders and copies the # character
        /// unchanged. These #-named objects keep their # after the album id is filled in.
        /// </summary>
        public const string AlbumStickerInfoPopupPathFormat = AlbumMainLayoutSetPagePathFormat + "sticker_info_popup#.object";
        public const string AlbumStickerInfoTooltipPathFormat = AlbumMainLayoutSetPagePathFormat + "banner#.object";
        public const string AlbumStickerInfoDescriptionPathFormat = AlbumMainLayoutSetPagePathFormat + "description#.object";
        public const string AlbumCraftingPageContentPathFormat = AlbumCraftingPagePathFormat + "scene.object";
        public const string AlbumCraftingCommonSoundsPathFormat = AlbumCraftingPagePathFormat + "sounds.object";
        public const string AlbumYouAlmostTherePopupPathFormat = AlbumCraftingPagePathFormat + "welcome_popup#.object";
        public const string AlbumSelectStickersPopupPathFormat = AlbumCraftingPagePathFormat + "select_stickers_popup#.object";
        public const string AlbumSelectStickerTemplatePathFormat = AlbumCraftingPagePathFormat + "sticker_select_template#.object";
        public const string AlbumExceededAmountPopupPathFormat = AlbumCraftingPagePathFormat + "exceed_amount_popup#.object";
        /// <summary>
        /// The chat and leaderboard badge templates below expand to the same
        /// album_completion/scene.object path. The profile badge uses inventory/scene.object under
        /// the same badge folder.
        /// </summary>
        public const string AlbumProfileBadgePathFormat = AlbumBadgePathFormat + "inventory/scene.object";
        public const string AlbumChatBadgePathFormat = AlbumBadgePathFormat + "album_completion/scene.object";
        public const string AlbumLeaderboardBadgePathFormat = AlbumBadgePathFormat + "album_completion/scene.object";

        /// <summary>
        /// The inventory tab icon sits directly under the album id, at
        /// dynamic/features/albums/{0}/inventory/tab_icon/scene.object, outside main/.
        /// </summary>
        public const string AlbumInventoryTabContentPath = AlbumPathFormat + "inventory/tab_icon/scene.object";

        /// <summary>
        /// All sticker templates live under the album's templates/ folder. The reward variants
        /// split by source: scene.object by default, quest.object, or a #-named bff object.
        /// </summary>
        public const string AlbumStickerMainTemplatePathFormat = AlbumStickerTemplatesPathFormat + "main/scene.object";
        public const string AlbumStickerRewardDefaultTemplatePathFormat = AlbumStickerTemplatesPathFormat + "reward/scene.object";
        public const string AlbumStickerRewardQuestV2TemplatePathFormat = AlbumStickerTemplatesPathFormat + "reward/quest.object";
        public const string AlbumStickerRewardBffTemplatePathFormat = AlbumStickerTemplatesPathFormat + "reward/bff#.object";

        /// <summary>
        /// Missing-sticker views sit in the same reward/ folder as the reward templates, with
        /// _missing file names.
        /// </summary>
        public const string AlbumMissingStickerQuestPathFormat = AlbumStickerTemplatesPathFormat + "reward/quest_missing.object";
        public const string AlbumMissingStickerBffPathFormat = AlbumStickerTemplatesPathFormat + "reward/bff_missing#.object";
        public const string AlbumBingoRoomDescribedMissingStickerViewPathFormat = AlbumStickerTemplatesPathFormat + "reward/brm_description_missing.object";

        /// <summary>
        /// The complete prefix holds the set, album and sticker popups, and the common bundle id
        /// ends at complete/common.
        /// </summary>
        public const string AlbumCompleteCommonBundleIdFormat = AlbumCompletePathFormat + "common";
        public const string AlbumSetCompletePopupPathFormat = AlbumCompletePathFormat + "set/set_complete.object";
        public const string AlbumCompletePopupPathFormat = AlbumCompletePathFormat + "album/album_complete.object";
        /// <summary>
        /// This popup is in the sticker_reveal folder, while AlbumStickerCollectPopupPathFormat is
        /// in sticker_collect. Both files are named album_sticker_collect.object.
        /// AlbumStickerFromChest is a third folder, sticker_from_chest.
        /// </summary>
        public const string AlbumStickerFromChestPopupPathFormat = AlbumCompletePathFormat + "sticker_reveal/album_sticker_collect.object";
        public const string AlbumStickerCollectPopupPathFormat = AlbumCompletePathFormat + "sticker_collect/album_sticker_collect.object";
        public const string AlbumStickerFromChest = AlbumCompletePathFormat + "sticker_from_chest/scene.object";

        /// <summary>
        /// This private prefix takes a sticker id, not an album id. For sticker s1,
        /// AlbumStickerViewPathFormat gives dynamic/features/stickers/s1/sticker.object.
        /// </summary>
        const string AlbumStickerPathFormat = "dynamic/features/stickers/{0}/";

        public const string AlbumStickerContainerPathFormat = AlbumStickerPathFormat + "scene.object";
        public const string AlbumStickerViewPathFormat = AlbumStickerPathFormat + "sticker.object";
        public const string AlbumStickerShadowPathFormat = AlbumStickerPathFormat + "shadow.object";
        /// <summary>
        /// The two bff badge templates go back to the album id slot and sit under the album's
        /// bingo/bff_badge folder.
        /// </summary>
        public const string AlbumBffBadgeViewPathFormat = AlbumPathFormat + "bingo/bff_badge/pa_over_bff_badge#.object";
        public const string AlbumBffBadgeContentViewPathFormat = AlbumPathFormat + "bingo/bff_badge/badge.object";
        /// <summary>
        /// The recompletion prefix has no trailing slash, so each derived entry starts with its own
        /// slash. With album nature, AlbumRecompleteBundleId gives
        /// dynamic/features/albums/nature/recompletion/main.
        /// </summary>
        const string AlbumRecompletePathFormat = AlbumPathFormat + "recompletion";

        public const string AlbumRecompleteBundleId = AlbumRecompletePathFormat + "/main";
        public const string AlbumRecompleteInfoPopupPathFormat = AlbumRecompletePathFormat + "/main/instructional_popup.object";
        public const string AlbumRecompleteConfirmPopupPathFormat = AlbumRecompletePathFormat + "/main/confirmation_popup.object";
        public const string AlbumRecompleteRewardPopupPathFormat = AlbumRecompletePathFormat + "/main/reward_popup.object";
        public const string AlbumRecompleteRoundPopupPathFormat = AlbumRecompletePathFormat + "/main/round_popup.object";
        /// <summary>
        /// The two info popups live in recompletion/info_popup rather than recompletion/main.
        /// </summary>
        public const string AlbumCompleteAgainPopupPathFormat = AlbumRecompletePathFormat + "/info_popup/scene.object";
        public const string AlbumCompletionsLimitPopupPathFormat = AlbumRecompletePathFormat + "/info_popup/recompletion_limit.object";

        /// <summary>
        /// StoreMainPath has no trailing slash, so each derived entry starts with one.
        /// StoreMainPopupPathFormat has no slot despite its suffix, and formatting a string with no
        /// placeholders returns it unchanged.
        /// </summary>
        public const string StoreMainPath = "dynamic/features/store";
        public const string StoreMainPopupPathFormat = StoreMainPath + "/main_popup";

        public const string FreebiesMainPath = StoreMainPath + "/freebies";
        /// <summary>
        /// The freebie tile and tooltip take a tile folder: daily gives
        /// dynamic/features/store/freebies/tiles/daily/tile.object.
        /// </summary>
        public const string FreebieTilePathFormat = StoreMainPath + "/freebies/tiles/{0}/tile.object";
        public const string FreebieTutorialTooltipPathFormat = StoreMainPath + "/freebies/tiles/{0}/tile_tooltip.object";
        /// <summary>
        /// Each folder constant here has a one-slot Format twin below.
        /// FreebiesCollectRewardAnimationsPathFormat with coins gives the folder plus
        /// /coins.object.
        /// </summary>
        public const string FreebiesCollectRewardAnimationsPath = StoreMainPath + "/freebies/collect_rewards_animations";
        public const string FreebiesFireworksParticlesAnimationPath = StoreMainPath + "/freebies/fireworks_particles";

        public const string FreebiesCollectRewardAnimationsPathFormat = StoreMainPath + "/freebies/collect_rewards_animations/{0}.object";
        public const string FreebiesFireworksParticlesAnimationPathFormat = StoreMainPath + "/freebies/fireworks_particles/{0}.object";

        /// <summary>
        /// The Christmas paths are fixed. Formatting the matching ConfigDecoration template with
        /// christmas gives the same string, for example
        /// dynamic/features/decoration/christmas/map.object.
        /// </summary>
        const string ChristmasDecorationPathFormat = "dynamic/features/decoration/christmas/";
        public const string ChristmasDecorationFeaturedDockPath = ChristmasDecorationPathFormat + "featured_dock.object";
        public const string ChristmasDecorationAchievementPath = ChristmasDecorationPathFormat + "achievement.object";
        public const string ChristmasDecorationMapPath = ChristmasDecorationPathFormat + "map.object";
        /// <summary>
        /// This gift center reward container template uses the camelCase giftCenter folder. It is
        /// separate from RewardContainerCustomAssetPathFormat, which the helper methods fill.
        /// </summary>
        public const string RewardContainerPathFormat = "dynamic/features/giftCenter/rewardContainer/{0}/scene.object";

        const string ConfigDecorationPathFormat = "dynamic/features/decoration/{0}/";
        /// <summary>
        /// These three end in Path yet carry a {0} decoration folder and must be formatted before
        /// use.
        /// </summary>
        public const string ConfigDecorationFeaturedDockPath = ConfigDecorationPathFormat + "featured_dock.object";
        public const string ConfigDecorationAchievementPath = ConfigDecorationPathFormat + "achievement.object";
        public const string ConfigDecorationMapPath = ConfigDecorationPathFormat + "map.object";
        public const string DecorationFeaturedDockPanelPathFormat = "dynamic/features/decoration/featured_panel/{0}";

        /// <summary>
        /// The promo badge template takes an asset folder and an object name. The default badge
        /// paths below fill the first slot with PromoBadgeDefaultAssetName.
        /// </summary>
        public const string PromoBadgePathFormat = "dynamic/features/bingo_modules/promo/{0}/{1}";
        public const string PromoBadgeDefaultAssetName = "default_promo_badges";

        public const string ModuleAssetRankPanelPromoBadgeObject = "promo#.object";
        public const string RankPanelPromoBadgeObject = "round_badge#.object";
        /// <summary>
        /// This is computed at type initialization as
        /// dynamic/features/bingo_modules/promo/default_promo_badges/round_badge#.object. It is a
        /// plain static field, not readonly, so any assignment changes the value for every reader
        /// afterwards.
        /// </summary>
        public static string DefaultRankPanelPromoBadgePath = string.Format(PromoBadgePathFormat, PromoBadgeDefaultAssetName, RankPanelPromoBadgeObject);

        public const string PreRoundPromoBadgeObject = "pre_round_badge#.object";
        /// <summary>
        /// The same shape as the rank panel default gives
        /// dynamic/features/bingo_modules/promo/default_promo_badges/pre_round_badge#.object.
        /// </summary>
        public static string DefaultPreRoundPromoBadgePath = string.Format(PromoBadgePathFormat, PromoBadgeDefaultAssetName, PreRoundPromoBadgeObject);

        /// <summary>
        /// These two object names get no default path here; they are bare file names for the caller
        /// to place.
        /// </summary>
        public const string BuyCardRackPromoBadgeObject = "buy_card_badge.object";
        public const string BuyCardRackPromoBadgeHolderObject = "promo_bff_pa_over#.object";

        public const string MinigamePromoBadgeObject = "minigame_badge.object";
        /// <summary>
        /// The same shape gives
        /// dynamic/features/bingo_modules/promo/default_promo_badges/minigame_badge.object, the
        /// only default here without a # in its name.
        /// </summary>
        public static string DefaultMiniGamePromoBadgePath = string.Format(PromoBadgePathFormat, PromoBadgeDefaultAssetName, MinigamePromoBadgeObject);

        /// <summary>
        /// Every daily bonus template takes one folder under dynamic/features/daily_bonus. The _old
        /// table lines are separate files in that same folder, not another folder.
        /// </summary>
        public const string DailyBonusPopupPathFormat = "dynamic/features/daily_bonus/{0}/window.object";
        public const string DailyBonusCollectViewPathFormat = "dynamic/features/daily_bonus/{0}/daily_bonus.object";
        public const string DailyBonusCoinsPathFormat = "dynamic/features/daily_bonus/{0}/coins.object";
        public const string DailyBonusCreditsPathFormat = "dynamic/features/daily_bonus/{0}/credits.object";
        public const string DailyBonusMilestoneTableLinePathFormat = "dynamic/features/daily_bonus/{0}/table_line.object";
        public const string DailyBonusMilestoneTimeLimitedTableLinePathFormat = "dynamic/features/daily_bonus/{0}/table_double_line.object";
        public const string DailyBonusTableLinePathFormat = "dynamic/features/daily_bonus/{0}/table_line_old.object";
        public const string DailyBonusTimeLimitedTableLinePathFormat = "dynamic/features/daily_bonus/{0}/table_double_line_old.object";

        /// <summary>
        /// Every daily wheel entry takes one folder under dynamic/features/daily_wheel.
        /// DailyBonusWheelLootToolTipViewPath ends in Path but carries the same {0} slot and must
        /// be formatted too.
        /// </summary>
        public const string DailyBonusWheelViewPathFormat = "dynamic/features/daily_wheel/{0}/daily_wheel.object";
        public const string DailyBonusWheelLootToolTipViewPath = "dynamic/features/daily_wheel/{0}/loot_info_tooltip.object";
        public const string DailyBonusWhiteWedgeViewPathFormat = "dynamic/features/daily_wheel/{0}/wedge_white.object";
        public const string DailyBonusBlackWedgeViewPathFormat = "dynamic/features/daily_wheel/{0}/wedge_black.object";
        public const string DailyBonusRegularWedgeViewPathFormat = "dynamic/features/daily_wheel/{0}/wedges.object";
        public const string DailyBonusPaidWedgeViewPathFormat = "dynamic/features/daily_wheel/{0}/wedges_gold.object";
        public const string DailyBonusCircleViewPathFormat = "dynamic/features/daily_wheel/{0}/circle_default.object";
        public const string DailyBonusNextLevelTooltipPathFormat = "dynamic/features/daily_wheel/{0}/next_level_tooltip.object";
        public const string DailyBonusPurchaseButtonPathFormat = "dynamic/features/daily_wheel/{0}/purchase_button.object";

        /// <summary>
        /// This is a bare folder name with no path around it.
        /// </summary>
        public const string DailyBonusBannerAssetsFolder = "daily_bonus_banner";

        /// <summary>
        /// This takes no argument: the path is fixed, under daily_wheel/fireworks.
        /// </summary>
        public const string DailyBonusFireworksPathFormat = "dynamic/features/daily_wheel/fireworks/scene.object";

        /// <summary>
        /// The private Blitzy Fortune prefix has no slot and no trailing slash. Each public
        /// template adds /folder/{0}, so the background one with a gives
        /// dynamic/features/blitzy_fortune/background/a.
        /// </summary>
        const string BlitzyFortunePathFormat = "dynamic/features/blitzy_fortune";
        public const string BlitzyFortuneBackgroundPathFormat = BlitzyFortunePathFormat + "/background/{0}";
        public const string BlitzyFortuneDailyWheelPathFormat = BlitzyFortunePathFormat + "/wheels/{0}";
        public const string BlitzyFortuneDailyBonusPathFormat = BlitzyFortunePathFormat + "/daily_bonus/{0}";

        /// <summary>
        /// The tutorial overlay path ends at a folder with no object file.
        /// </summary>
        public const string BingoRoomTutorialOverlayObject = "dynamic/features/tutorial/tutorial";

        /// <summary>
        /// ItemIconObjectPattern takes one suffix, so 3 gives item_icon_3.object. The other item
        /// constants are fixed file names.
        /// </summary>
        public const string ItemIconObject = "item_icon.object";
        public const string ItemIconObjectPattern = "item_icon_{0}.object";
        public const string ItemPickObject = "item_pick.object";
        public const string ItemSummaryObject = "item_summary.object";
        public const string RewardAmountContainerObject = "reward_amount.object";

        /// <summary>
        /// The login and success objects sit under one_connect/one_connect; the Apple success
        /// object has its own apple_connect folder.
        /// </summary>
        public const string OneConnectLoginPath = "dynamic/features/one_connect/one_connect/one_connect.object";
        public const string OneConnectSuccessPath = "dynamic/features/one_connect/one_connect/success.object";
        public const string AppleSignInSuccessPath = "dynamic/features/one_connect/apple_connect/success_apple.object";

        /// <summary>
        /// The popup and its effects take the same {0} but sit in sibling folders,
        /// economy_change_popup and economy_change_popup_effect.
        /// </summary>
        public const string EconomyChangeAnimationBundleIdFormat = "dynamic/features/economy_change/economy_change_popup/{0}";
        public const string EconomyChangeAnimationEffectsBundleIdFormat = "dynamic/features/economy_change/economy_change_popup_effect/{0}";

        /// <summary>
        /// Chef templates take the restaurant folder as {0}. For restaurant italian,
        /// ChefContainerBundleIdFormat gives
        /// dynamic/features/chef/restaurants/italian/meta/container. Most meta pages and popups end
        /// at a folder rather than an object file.
        /// </summary>
        public const string ChefContainerBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/container";
        public const string ChefMainPageBackgroundBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/kitchen_background";
        public const string ChefMainBackgroundBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/preloader_background";
        public const string ChefMainPageContentBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/kitchen";
        public const string ChefRulesPageContentBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/rules";
        public const string ChefPantryPageContentBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/inventory";
        public const string ChefGoldenPantryPageContentBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/inventory_golden_pantry";
        public const string ChefLeaderBoardPageContentBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/leaderboard";
        public const string ChefGardenPageBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/garden";
        public const string ChefTutorialBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/tutorial";
        public const string ChefMenuViewBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/menu";
        public const string ChefHeaderBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/header";
        public const string ChefMainPageTipBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/tips_kitchen";
        public const string ChefFullFeaturesAreaPanelViewBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/special_dish";
        public const string ChefFeaturesAreaPanelViewBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/features_area/panel";
        public const string ChefSpecialDishSliderViewBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/features_area/special_dish";
        public const string ChefSpecialDishComingSoonViewBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/features_area/special_dish_coming_soon";
        public const string ChefFeaturesAreaLeaderBoardViewBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/features_area/leaderboard";
        public const string ChefFeaturesAreaGardenViewBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/features_area/garden";
        public const string ChefFeaturesAreaMissionViewBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/features_area/mission";
        public const string ChefStartCookingPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/popups/start_cooking";
        /// <summary>
        /// The popup takes only the restaurant. The chest entry below takes three slots:
        /// restaurant, then two further folders under collect_ingredients_from_chests.
        /// </summary>
        public const string ChefChestedNewIngredientsPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/popups/collect_ingredients_from_chests/popup";
        public const string ChefChestedNewIngredientsChestBundleIdFormat = "dynamic/features/chef/restaurants/{0}/popups/collect_ingredients_from_chests/{1}/{2}";
        /// <summary>
        /// This has no Format suffix but carries the {0} restaurant slot, like its neighbours.
        /// </summary>
        public const string ChefCollectPantryPassPopup = "dynamic/features/chef/restaurants/{0}/popups/collect_pantry_pass";
        public const string ChefIngredientInfoPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/ingredient_details_popup_with_dishes";
        public const string ChefTiersPageBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/tiers";
        public const string ChefTierLevelUpPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/tier_levelup_popup";
        public const string ChefTiersBenefitsPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/tier_benefits";
        /// <summary>
        /// The starter pack and the two garden boosters live under chef/common and take no slot.
        /// </summary>
        public const string ChefStarterPackPopupBundleId = "dynamic/features/chef/common/popups/starter_pack";
        /// <summary>
        /// The dish, seed and ingredient size variants add an item folder as {1}.
        /// ChefDishLargeBundleIdFormat with italian and pasta gives
        /// dynamic/features/chef/restaurants/italian/dishes/large/pasta.
        /// </summary>
        public const string ChefDishSmallBundleIdFormat = "dynamic/features/chef/restaurants/{0}/dishes/small/{1}";
        public const string ChefDishMediumBundleIdFormat = "dynamic/features/chef/restaurants/{0}/dishes/medium/{1}";
        public const string ChefDishLargeBundleIdFormat = "dynamic/features/chef/restaurants/{0}/dishes/large/{1}";
        public const string ChefDishTemplateIngredientInfoPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/dish_template_ingredient_popup";
        public const string ChefDishTemplateRoomTipBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/dish_tips";
        public const string ChefGardenWateringMultiplierBoostViewBundleId = "dynamic/features/chef/common/boosters/x2_booster";
        public const string ChefGardenAutoWateringBoostViewBundleId = "dynamic/features/chef/common/boosters/autowatering";
        /// <summary>
        /// These three end in BundleId yet carry the {0} restaurant slot and must be formatted.
        /// GetMissionRulesPopupBundleId is a constant, not a method, despite its Get prefix.
        /// </summary>
        public const string ChefGardenRulesPopupBundleId = "dynamic/features/chef/restaurants/{0}/meta/popups/garden_rules_popup";
        public const string ChefSpecialDishInfoPopupBundleId = "dynamic/features/chef/restaurants/{0}/meta/popups/kitchen_special_branding_popup";
        public const string GetMissionRulesPopupBundleId = "dynamic/features/chef/restaurants/{0}/meta/popups/mission_rules_popup";
        public const string ChefSeedSmallBundleIdFormat = "dynamic/features/chef/restaurants/{0}/seeds/small/{1}";
        public const string ChefSeedMediumBundleIdFormat = "dynamic/features/chef/restaurants/{0}/seeds/medium/{1}";
        public const string ChefSeedLargeBundleIdFormat = "dynamic/features/chef/restaurants/{0}/seeds/large/{1}";
        public const string ChefIngredientSmallBundleIdFormat = "dynamic/features/chef/restaurants/{0}/ingredients/small/{1}";
        public const string ChefIngredientMediumBundleIdFormat = "dynamic/features/chef/restaurants/{0}/ingredients/medium/{1}";
        public const string ChefIngredientLargeBundleIdFormat = "dynamic/features/chef/restaurants/{0}/ingredients/large/{1}";
        /// <summary>
        /// The ingredient templates each take only the restaurant and sit under its templates/
        /// folder. The item itself is not part of these paths.
        /// </summary>
        public const string ChefIngredientTemplateKitchenBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/ingredient_kitchen";
        public const string ChefIngredientTemplateKitchenCookAnimationBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/fly_ingredient_template";
        public const string ChefIngredientTemplateSummaryBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/ingredient_summary";
        public const string ChefIngredientTemplateRewardsBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/rewards";
        public const string ChefIngredientTemplateFsBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/ingredient_fs";
        public const string ChefIngredientTemplateCollectPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/ingredient_collect_popup";
        public const string ChefIngredientTemplateCollectPopupSummaryBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/ingredient_collect_popup_summary";
        public const string ChefIngredientTemplateInventoryBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/ingredient_inventory";
        public const string ChefIngredientTemplateGoldenPantryBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/ingredient_inventory_golden_pantry";
        public const string ChefIngredientTemplateOrderTicketBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/ingredient_order_ticket";
        public const string ChefIngredientTemplateRoomTipBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/ingredient_tips";
        public const string ChefIngredientTemplateMissingIngredientMenuDishIndicationBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/missing_ingredient_menu_dish_indication";
        public const string ChefIngredientTemplateMenuDishBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/ingredient_menu";
        public const string ChefIngredientTemplatePantryPassConfirmationBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/ingredient_golden_pantry_confirmation";
        public const string ChefIngredientTemplateFlyGoldenPantryBundleIdFormat = "dynamic/features/chef/restaurants/{0}/templates/fly_ingredient_golden_pantry";
        /// <summary>
        /// The completion, secret category, golden pantry, leaderboard and garden overlays and
        /// popups take the restaurant slot only, mostly under meta/popups.
        /// </summary>
        public const string ChefCategoryCompleteOverlayBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/category_complete";
        public const string ChefRestaurantCompletedPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/restaurant_completion_popup";
        public const string ChefSecretCategoryUnlockedOverlayBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/secret_category_unlocked";
        public const string ChefSecretCategoryUnlockAnimationBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/kitchen_fiery_upgrade_anim";
        public const string ChefHugeSuccessPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/secret_category_success";
        public const string ChefGoldenPantryConfirmationPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/confirmation_pantry_pass";
        public const string ChefGoldenPantryTutorialBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/tutorial_golden_pantry";
        public const string ChefGoldenPantryRulesPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/pantry_pass_rule_popup";
        public const string ChefLeaderBoardRulesPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/leaderboard_rule_popup";
        public const string ChefLeaderBoardClassChangePopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/leaderboard_class_change_popup";
        public const string ChefLeaderBoardUnlockedPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/leaderboard_unlocked_popup";
        public const string ChefGardenUnavailablePopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/garden_unavailable_popup";
        public const string ChefGardenWateringMultiplierPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/garden_watering_x2_popup";
        public const string ChefGardenBoostersInfoPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/garden_boosters_popup";
        public const string ChefGardenSecretPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/garden_secret_spots_popup";
        public const string ChefGardenAutomaticWateringRulesPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/garden_auto_watering_popup";
        public const string ChefGardenEliteAutomaticWateringRulesPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/garden_elite_auto_watering_popup";
        public const string ChefGardenCloseConfirmationPopupBundleIdFormat = "dynamic/features/chef/restaurants/{0}/meta/popups/garden_auto_watering_sure_popup";
        /// <summary>
        /// The tips, summary, bff badge and badge entries take the restaurant slot only, each
        /// ending at a folder.
        /// </summary>
        public const string ChefTipBundleIdFormat = "dynamic/features/chef/restaurants/{0}/room_tips/tips_banners";
        public const string ChefMissionTipBundleIdFormat = "dynamic/features/chef/restaurants/{0}/room_tips/tips_missions";
        public const string ChefSummarySceneViewBundleIdFormat = "dynamic/features/chef/restaurants/{0}/summary/ingredients_from_chest";
        public const string ChefBffBadgeViewBundleIdFormat = "dynamic/features/chef/restaurants/{0}/bingo/bff_badge";
        public const string ChefBadgeChatBundleIdFormat = "dynamic/features/chef/restaurants/{0}/badge/chef_completion";
        public const string ChefSecretCategoryBadgeChatBundleIdFormat = "dynamic/features/chef/restaurants/{0}/badge/chef_secret_completion";
        public const string ChefBadgeProfileBundleIdFormat = "dynamic/features/chef/restaurants/{0}/badge/inventory";
        public const string ChefFeaturedDockIconBundleIdFormat = "dynamic/features/chef/restaurants/{0}/fd_icon";
        /// <summary>
        /// These two take a number that follows chef_v directly. 3 gives
        /// dynamic/features/giftCenter/icon/chef_v3, outside the restaurants tree.
        /// </summary>
        public const string ChefGiftCenterRestrictedIconBundleIdFormat = "dynamic/features/giftCenter/icon/chef_v{0}";
        public const string ChefGiftCenterTooltipBundleIdFormat = "dynamic/features/giftCenter/tooltip/chef_v{0}";
        /// <summary>
        /// The character templates take the restaurant and a character folder. italian and tom give
        /// dynamic/features/chef/restaurants/italian/characters/kitchen/tom for the kitchen one.
        /// </summary>
        public const string ChefSpecialDishCharacterBundleIdFormat = "dynamic/features/chef/restaurants/{0}/characters/special_dish/{1}";
        public const string ChefKitchenCharacterBundleIdFormat = "dynamic/features/chef/restaurants/{0}/characters/kitchen/{1}";
        public const string ChefKitchenBackgroundCharacterBundleIdFormat = "dynamic/features/chef/restaurants/{0}/characters/kitchen_background/{1}";

        /// <summary>
        /// This takes no slot; formatting it with an argument returns it unchanged.
        /// </summary>
        public const string GetHelpFriendsPopupBundleIdFormat = "dynamic/features/friend_center/friends_center";

        public const string StampPathFormat = "dynamic/features/stamps/{0}/scene.object";

        /// <summary>
        /// Piggy assets come in default and promo pairs. The defaults are fixed paths under the
        /// main, instruction and hud/top folders. The promo forms take a promo folder:
        /// PiggyPromoMainPopupPathFormat with spring gives
        /// dynamic/features/piggy/promos/spring/popup.object.
        /// </summary>
        public const string PiggyDefaultMainPackage = "dynamic/features/piggy/popups/main";
        public const string PiggyDefaultInstructionPackage = "dynamic/features/piggy/popups/instruction";
        public const string PiggyDefaultTopHudPackage = "dynamic/features/piggy/hud/top";
        public const string PiggyDefaultMainPopupPath = "dynamic/features/piggy/popups/main/popup.object";
        public const string PiggyDefaultBreakPopupPath = "dynamic/features/piggy/popups/main/break.object";
        public const string PiggyDefaultFlyingCreditsPath = "dynamic/features/piggy/popups/main/credits.object";

        /// <summary>
        /// The widget path has no slot and points at a fixed piggy_widget folder under promos. The
        /// tooltip keeps its # through any formatting.
        /// </summary>
        public const string PiggyPromoWidgetPathFormat = "dynamic/features/piggy/promos/piggy_widget/piggy.object";
        public const string PiggyDefaultWidgetTooltipPath = "dynamic/features/piggy/hud/top/tooltip#.object";

        public const string PiggyPromoMainPopupPathFormat = "dynamic/features/piggy/promos/{0}/popup.object";
        public const string PiggyPromoBreakPopupPathFormat = "dynamic/features/piggy/promos/{0}/break.object";

        public const string PiggyDefaultInstructionPopupPath = "dynamic/features/piggy/popups/instruction/instruction.object";
        public const string PiggyDefaultBreakButtonPath = "dynamic/features/piggy/popups/main/purchase_button.object";
        public const string PiggyPromoBreakButtonPathFormat = "dynamic/features/piggy/promos/{0}/purchase_button.object";
        /// <summary>
        /// The default info page has no slot and returns unchanged if formatted. The promo info
        /// page next to it takes the promo folder.
        /// </summary>
        public const string PiggyDefaultInfoPagePathFormat = "dynamic/features/piggy/popups/main/info.object";
        public const string PiggyPromoInfoPagePathFormat = "dynamic/features/piggy/promos/{0}/info.object";

        public const string PiggyDefaultBingoSummaryAnimationPath = "dynamic/features/piggy/bingo/summary/piggy_feature.object";

        /// <summary>
        /// The piggy bff badge pair mirrors the album bff badge pair in file names, but sits under
        /// dynamic/features/piggy with no slot.
        /// </summary>
        public const string PiggyDefaultBffBadgeViewPathFormat = "dynamic/features/piggy/bingo/bff_badge/pa_over_bff_badge#.object";
        public const string PiggyDefaultBffBadgeContentPathFormat = "dynamic/features/piggy/bingo/bff_badge/badge.object";

        /// <summary>
        /// PlayerTournamentPath ends with a slash, and the theme format ends with {0}/. Each
        /// derived folder template therefore also ends with a slash: theme gold gives
        /// dynamic/features/tournament/themes/gold/scroll/ for PlayerTournamentScrollPathFormat.
        /// </summary>
        public const string PlayerTournamentPath = "dynamic/features/tournament/";
        public const string PlayerTournamentBadgesPath = PlayerTournamentPath + "badges/{0}/scene.object";
        public const string PlayerTournamentThemesPathFormat = PlayerTournamentPath + "themes/{0}/";
        /// <summary>
        /// This one ends without a trailing slash, at themes/{0}/bingo_inflow, unlike the folder
        /// templates that follow.
        /// </summary>
        public const string PlayerTournamentBingoInflowPathFormat = PlayerTournamentThemesPathFormat + "bingo_inflow";
        public const string PlayerTournamentBoardBackgroundPathFormat = PlayerTournamentThemesPathFormat + "board_background/";
        public const string PlayerTournamentTopBackgroundPathFormat = PlayerTournamentThemesPathFormat + "top_background/";
        public const string PlayerTournamentButtonsPathFormat = PlayerTournamentThemesPathFormat + "buttons/";
        public const string PlayerTournamentPlacesPathFormat = PlayerTournamentThemesPathFormat + "places/";
        public const string PlayerTournamentUserLinePathFormat = PlayerTournamentThemesPathFormat + "user_line/";
        public const string PlayerTournamentScrollPathFormat = PlayerTournamentThemesPathFormat + "scroll/";
        public const string PlayerTournamentBackTimerPathFormat = PlayerTournamentThemesPathFormat + "back_timer/";
        public const string PlayerTournamentMainBgPathFormat = PlayerTournamentThemesPathFormat + "main_bg/";
        public const string PlayerTournamentSeparateLinePathFormat = PlayerTournamentThemesPathFormat + "separate_line/";
        public const string PlayerTournamentTournamentItemPathFormat = PlayerTournamentThemesPathFormat + "tournament_item/";
        public const string PlayerTournamentBingoInflowTournamentItemPathFormat = PlayerTournamentThemesPathFormat + "bingo_inflow/tournament_item/";
        public const string PlayerTournamentItemValuePathFormat = PlayerTournamentThemesPathFormat + "item_value/";
        public const string PlayerTournamentPaytablePathFormat = PlayerTournamentThemesPathFormat + "paytable/";
        public const string PlayerTournamentPaytableBingoInflowPathFormat = PlayerTournamentThemesPathFormat + "bingo_inflow/paytable/";
        public const string PlayerTournamentTooltipsPathFormat = PlayerTournamentThemesPathFormat + "tooltips/";
        /// <summary>
        /// The logo and particle templates end at scene.object files instead of folders.
        /// </summary>
        public const string PlayerTournamentLogoPathFormat = PlayerTournamentThemesPathFormat + "logo/scene.object";
        public const string PlayerTournamentParticlePathFormat = PlayerTournamentThemesPathFormat + "particle/scene.object";

        //BF BINGO FEATURE
        public const string PlayerTournamentBingoFeatureBingoInflowFormat = PlayerTournamentThemesPathFormat + "bingo_inflow/{1}";
        /// <summary>
        /// The bingo module bundle ends at themes/{0}/bingo_module. The ticker template below needs
        /// a second argument: gold and top give
        /// dynamic/features/tournament/themes/gold/bingo_module/ticker_top/. If only one argument
        /// is given, string.Format throws FormatException.
        /// </summary>
        public const string PlayerTournamentBingoFeatureBundleFormat = PlayerTournamentThemesPathFormat + "bingo_module";
        public const string PlayerTournamentBingoFeatureTickerPathFormat = PlayerTournamentThemesPathFormat + "bingo_module/ticker_{1}/";
        /// <summary>
        /// The bingo_module and bingo_inflow pre-round entries differ only in that folder name.
        /// </summary>
        public const string PlayerTournamentBingoFeaturePreRoundPathFormat = PlayerTournamentThemesPathFormat + "bingo_module/pre_round_elements";
        public const string PlayerTournamentBingoFeatureBingoInflowPreRoundPathFormat = PlayerTournamentThemesPathFormat + "bingo_inflow/pre_round_elements";
        public const string PlayerTournamentBingoFeatureBingoInflowButtonIconPathFormat = PlayerTournamentThemesPathFormat + "bingo_inflow/bingo_btn_icon";

        /// <summary>
        /// With theme gold this gives dynamic/features/tournament/themes/gold/fd_icon/scene.object.
        /// </summary>
        public const string PlayerTournamentFeaturedDockIconPathFormat = PlayerTournamentThemesPathFormat + "fd_icon/scene.object";

        /// <summary>
        /// The gift center template is not under themes/; its slot sits under tournament/gc.
        /// </summary>
        public const string PlayerTournamentGiftCenterRewardsPathFormat = "dynamic/features/tournament/gc/{0}/scene.object";

        /// <summary>
        /// This is spelled out from PlayerTournamentPath and yields the same string as
        /// PlayerTournamentBingoInflowPathFormat. The pre-round entry below likewise equals
        /// PlayerTournamentBingoFeatureBingoInflowPreRoundPathFormat.
        /// </summary>
        public const string PlayerTournamentBingoInflowFeatureBundleFormat = PlayerTournamentPath + "themes/{0}/bingo_inflow";
        public const string PlayerTournamentBingoInflowFeaturePreRoundPathFormat = PlayerTournamentThemesPathFormat + "bingo_inflow/pre_round_elements";

        /// <summary>
        /// With theme gold this gives dynamic/features/tournament/themes/gold/sounds/sound.object.
        /// </summary>
        public const string PlayerTournamentSoundsPathFormat = PlayerTournamentThemesPathFormat + "sounds/sound.object";

        #region Special reward popup assets

        /// <summary>
        /// These Joker templates begin with {0}/, so the first argument is a whole folder prefix,
        /// not a single name. Given JokerAlbumPathPrefixFormat filled with x,
        /// JokerConfirmationPopupPathFormat yields
        /// dynamic/features/joker/albums/x/win/scene.object. JokerRewardIconPathFormat takes an
        /// icon name as a second slot.
        /// </summary>
        public const string JokerRewardIconPathFormat = "{0}/icon/{1}";
        public const string JokerConfirmationPopupPathFormat = "{0}/win/scene.object";
        public const string JokerInstructionPopupPathFormat = "{0}/main/instruction.object";
        public const string JokerSelectionPopupPathFormat = "{0}/main/select_item_popup.object";
        public const string JokerExchangePopupPathFormat = "{0}/main/exchange.object";
        public const string JokerItemTemplateViewPathFormat = "{0}/main/template.object";
        public const string JokerItemTemplateSelectionPathFormat = "{0}/main/select.object";
        /// <summary>
        /// Filled with an album id, this gives a prefix without a trailing slash, which fits the
        /// Joker templates above because each adds its own slash.
        /// </summary>
        public const string JokerAlbumPathPrefixFormat = "dynamic/features/joker/albums/{0}";

        #endregion

        /// <summary>
        /// Both GetRewardContainerCustomAssetFullPath overloads fill this template. It appends
        /// .object after the second slot, so scene names are passed bare.
        /// </summary>
        public const string RewardContainerCustomAssetPathFormat = "dynamic/features/elements/rewards/reward_containers/{0}/{1}.object";

        /// <summary>
        /// The scratch card theme template takes a theme and a subfolder. The gift center one takes
        /// an id under scratch_cards/gc.
        /// </summary>
        public const string ScratchCardsPathMainPartFormat = "dynamic/features/scratch_cards/themes/{0}/{1}";
        public const string ScratchCardsGiftCenterRewardsPathFormat = "dynamic/features/scratch_cards/gc/{0}/scene.object";

        /// <summary>
        /// The blast templates take a theme folder. The rules page and map popup end at
        /// scene.object files, while the rest end at folders. The gift center entry sits under
        /// blast/gc, not under themes.
        /// </summary>
        public const string BlastFeaturedDockIconPathFormat = "dynamic/features/blast/themes/{0}/fd_icon";
        public const string BlastMinigamePathFormat = "dynamic/features/blast/themes/{0}/minigame";
        public const string BlastItemPathFormat = "dynamic/features/blast/themes/{0}/item";
        public const string BlastBingoFeaturesModsPathFormat = "dynamic/features/blast/themes/{0}/bingo_mod";
        public const string BlastPreRoundBundlePathFormat = "dynamic/features/blast/themes/{0}/pre_round_elements";
        public const string BlastTutorialPathFormat = "dynamic/features/blast/themes/{0}/tutorial";
        public const string BlastGiftCenterRewardsPathFormat = "dynamic/features/blast/gc/{0}/scene.object";
        public const string BlastRulesPagePathFormat = "dynamic/features/blast/themes/{0}/rules_page/scene.object";
        public const string BlastMapPopupPathFormat = "dynamic/features/blast/themes/{0}/map/scene.object";

        /// <summary>
        /// The dice icons path has no slot. Boards are keyed by board id under dice/boards, and
        /// theme assets by theme id under dice/themes. The goal template takes a theme and a goal
        /// folder.
        /// </summary>
        public const string DiceCommonIconsPathFormat = "dynamic/features/dice/common/icons";
        public const string DiceBoardPathFormat = "dynamic/features/dice/boards/{0}";
        public const string DiceMinigameViewPathFormat = "dynamic/features/dice/themes/{0}/minigame";
        public const string DiceRewardsViewPathFormat = "dynamic/features/dice/themes/{0}/rewards";
        public const string DicePopupsViewPathFormat = "dynamic/features/dice/themes/{0}/popups";
        public const string DiceBoardViewPathFormat = "dynamic/features/dice/boards/{0}/board.object";
        public const string DiceMeepleViewPathFormat = "dynamic/features/dice/themes/{0}/minigame/meeple.object";
        public const string DiceFeaturedDockIconPathFormat = "dynamic/features/dice/themes/{0}/fd_icon";
        public const string DiceGoalViewPathFormat = "dynamic/features/dice/themes/{0}/goal/{1}";
        public const string DiceBingoFeaturesModsPathFormat = "dynamic/features/dice/themes/{0}/bingo_mod";
        public const string DiceDashboardViewPathFormat = "dynamic/features/dice/themes/{0}/dashboard";
        public const string DiceTransitionsViewPathFormat = "dynamic/features/dice/themes/{0}/board_transitions";
        public const string DiceRulesPageViewPathFormat = "dynamic/features/dice/themes/{0}/rules_page/scene.object";
        public const string DiceGiftCenterRewardsPathFormat = "dynamic/features/dice/gc/{0}/scene.object";
        public const string DiceBoardRewardsViewPathFormat = "dynamic/features/dice/themes/{0}/board_rewards";
        public const string DicePreRoundBundlePathFormat = "dynamic/features/dice/themes/{0}/pre_round_elements";

        /// <summary>
        /// The coloring templates split into themes, drawings and packs. The pack forms attach a
        /// suffix to the pack id: spring gives dynamic/features/coloring/packs/spring_painters.
        /// </summary>
        public const string ColoringStudioPathFormat = "dynamic/features/coloring/themes/{0}/gallery";
        public const string ColoringRulesPagePathFormat = "dynamic/features/coloring/themes/{0}/rules_page";
        public const string ColoringFeaturedDockIconPathFormat = "dynamic/features/coloring/themes/{0}/fd_icon";
        public const string ColoringPreRoundBundlePathFormat = "dynamic/features/coloring/themes/{0}/pre_round_elements";
        public const string ColoringDrawingEditorPathFormat = "dynamic/features/coloring/themes/{0}/drawing_editor";
        public const string ColoringDrawingPathFormat = "dynamic/features/coloring/drawings/{0}";
        public const string ColoringPackPaintersPathFormat = "dynamic/features/coloring/packs/{0}_painters";
        public const string ColoringPackPreviewsPathFormat = "dynamic/features/coloring/packs/{0}_previews";
        public const string ColoringPackRewardsPathFormat = "dynamic/features/coloring/packs/{0}_rewards";
        public const string ColoringBingoFeaturesModsPathFormat = "dynamic/features/coloring/themes/{0}/bingo_mod";
        public const string ColoringPopupsPathFormat = "dynamic/features/coloring/themes/{0}/popups";
        public const string ColoringTutorialPathFormat = "dynamic/features/coloring/themes/{0}/tutorial";
        public const string ColoringGiftCenterRewardsPathFormat = "dynamic/features/coloring/gc/{0}/scene.object";
        public const string ColoringItemPathFormat = "dynamic/features/coloring/themes/{0}/item";

        /// <summary>
        /// The quest tile base and VipXp state paths are fixed, and the VipXp one sits inside the
        /// feature_mods folder. The inventory and avatar templates each take one id.
        /// </summary>
        public const string QuestTileBasePath = "dynamic/features/quest_tiles";

        public const string VipXpRoundSummaryStatePath = "dynamic/features/bingo_modules/feature_mods/vipxp_roundsummary_state";
        public const string InventoryPathFormat = "dynamic/features/inventory/{0}";
        /// <summary>
        /// FlagBundleId is the dynamic folder that pairs with the builtin inventory_flags package.
        /// FlagPathFormat points into the builtin one.
        /// </summary>
        public const string FlagBundleId = "dynamic/features/inventory/inventory_flags";
        public const string UserProfileRemoteAvatarPathFormat = "dynamic/features/avatars/{0}/avatar.object";

        /// <summary>
        /// The city tutorial templates take a city folder and reproduce the rounds, rounds_configs
        /// and rounds_summaries trio of the builtin standalone FTUE segments. The bcs tutorial and
        /// login tips are fixed.
        /// </summary>
        public const string FtueLoginTipsPath = "dynamic/features/ftue/tips";
        public const string FtueMapTutorialBundleId = "dynamic/features/ftue/map_tutorial";
        public const string FtueCityTutorialRoundsBundleIdTemplate = "dynamic/features/bingo_modules/tutorial/{0}/rounds";
        public const string FtueCityTutorialRoundsConfigsBundleIdTemplate = "dynamic/features/bingo_modules/tutorial/{0}/rounds_configs";
        public const string FtueCityTutorialRoundsSummariesBundleIdTemplate = "dynamic/features/bingo_modules/tutorial/{0}/rounds_summaries";
        public const string FtueBcsBundleIdTemplate = "dynamic/features/bingo_modules/tutorial/bcs_tutorial";

        /// <summary>
        /// The powerup widget and store tutorial bundles are fixed paths under
        /// dynamic/features/ftue.
        /// </summary>
        public const string FtuePowerupWidgetBundleId = "dynamic/features/ftue/top_panel/powerups";
        public const string FtueStorePowerupTutorialBundleId = "dynamic/features/ftue/store_tutorial/powerups";
        /// <summary>
        /// The pick-a-pack templates take a theme. Most sit under pick_a_pack/main/themes, while
        /// the sticker cards sit under pick_a_pack/album/themes, and the gift center entry under
        /// pick_a_pack/gc.
        /// </summary>
        public const string PickPackMinigameViewPathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/minigame";
        public const string PickPackPopupsPathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/popups";
        public const string PickPackCardsPathFormat = "dynamic/features/pick_a_pack/album/themes/{0}/sticker_cards";
        public const string PickPackBingoFeaturesModsPathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/bingo_mod";
        public const string PickPackRewardViewPathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/rewards";
        public const string PickPackPreRoundBundlePathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/pre_round_elements";
        public const string PickPackFeatureDockIconPathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/fd_icon";
        public const string PickPackGiftCenterRewardsPathFormat = "dynamic/features/pick_a_pack/gc/{0}/scene.object";
        public const string PickPackBenefitBadgePathFormat = "dynamic/features/pick_a_pack/main/themes/{0}/badges";

        /// <summary>
        /// Hidden objects split into themes and levels. The slot icon takes a level and an item
        /// number after item_, so l1 and 2 give
        /// dynamic/features/hidden_objects/levels/l1/silhouettes/item_2. The gift center template
        /// names its object file with {1}.
        /// </summary>
        public const string HiddenObjectsBingoFeaturesModsPathFormat = "dynamic/features/hidden_objects/themes/{0}/bingo_mod";
        public const string HiddenObjectsPreRoundBundlePathFormat = "dynamic/features/hidden_objects/themes/{0}/pre_round_elements";
        public const string HiddenObjectsSagaPathFormat = "dynamic/features/hidden_objects/themes/{0}/main_saga";
        public const string HiddenObjectsRulesPathFormat = "dynamic/features/hidden_objects/themes/{0}/rules_page";
        public const string HiddenObjectsLevelControlPathFormat = "dynamic/features/hidden_objects/themes/{0}/main_level";
        public const string HiddenObjectsLevelPathFormat = "dynamic/features/hidden_objects/levels/{0}/main";
        public const string HiddenObjectsPostcardPathFormat = "dynamic/features/hidden_objects/levels/{0}/postcard";
        public const string HiddenObjectsSlotIconPathFormat = "dynamic/features/hidden_objects/levels/{0}/silhouettes/item_{1}";
        public const string HiddenObjectsFeaturedDockIconPathFormat = "dynamic/features/hidden_objects/themes/{0}/fd_icon";
        public const string HiddenObjectsItemIconPathFormat = "dynamic/features/hidden_objects/themes/{0}/item";
        public const string HiddenObjectsPopupsPathFormat = "dynamic/features/hidden_objects/themes/{0}/popups";
        public const string HiddenObjectsTutorialPathFormat = "dynamic/features/hidden_objects/themes/{0}/tutorial";
        public const string HiddenObjectsNarrativePathFormat = "dynamic/features/hidden_objects/themes/{0}/narrative";
        public const string HiddenObjectsGiftCenterRewardsPathFormat = "dynamic/features/hidden_objects/themes/{0}/gc/{1}.object";

        /// <summary>
        /// The video ads animation takes an object name without extension. The tile template takes
        /// a tile folder and an object name, under the store folder.
        /// </summary>
        public const string VideoAdsCollectRewardAnimationsPathFormat = "dynamic/features/advertisement/collect_rewards_animations/{0}.object";
        public const string VideoAdsTileBundlePathFormat = "dynamic/features/store/video_ads/tiles/{0}/{1}.object";

        /// <summary>
        /// The two CCPA popup bundles are fixed paths.
        /// </summary>
        public const string CcpaPrivacyPolicyAcceptancePopupBundleId = "dynamic/features/advertisement/ccpa/privacy_policy_popup";
        public const string CcpaRefuseConfirmationPopupBundleId = "dynamic/features/advertisement/ccpa/refuse_confirmation_popup";

        /// <summary>
        /// The PvP entries each take one theme folder. Only the minigame popup ends at a
        /// scene.object file.
        /// </summary>
        public const string PvpMinigamePopupPathFormat = "dynamic/features/pvp_bingo/themes/{0}/minigame/scene.object";
        public const string PvpLobbyPathFormat = "dynamic/features/pvp_bingo/themes/{0}/arena";
        public const string PvpDuelPathFormat = "dynamic/features/pvp_bingo/themes/{0}/duel/duel_screen";
        public const string PvpCardPathFormat = "dynamic/features/pvp_bingo/themes/{0}/duel/card";
        public const string PvpMatchingPathFormat = "dynamic/features/pvp_bingo/themes/{0}/matching";
        public const string PvpPowerupsPathFormat = "dynamic/features/pvp_bingo/themes/{0}/duel/powerups";

        /// <summary>
        /// This is a fixed object path under user_profile.
        /// </summary>
        public const string CopyBingoIdPath = "dynamic/features/user_profile/user_id_common/copy_id.object";

        /// <summary>
        /// The craft templates each take one theme folder and end at a folder.
        /// </summary>
        public const string CraftMiniGamePopupViewPathFormat = "dynamic/features/craft/themes/{0}/main_page";
        public const string CraftBingoFeaturesModsPathFormat = "dynamic/features/craft/themes/{0}/bingo_mod";
        public const string CraftPreRoundBundlePathFormat = "dynamic/features/craft/themes/{0}/pre_round_elements";
        public const string CraftFeaturedDockIconPathFormat = "dynamic/features/craft/themes/{0}/fd_icon";
        public const string CraftRewardIconPathFormat = "dynamic/features/craft/themes/{0}/reward_icon";

        public const string CraftRulesPathFormat = "dynamic/features/craft/themes/{0}/rules_page";
        public const string CraftMarketPathFormat = "dynamic/features/craft/themes/{0}/market";
        public const string CraftMapPathFormat = "dynamic/features/craft/themes/{0}/map";
        public const string CraftPopupsPathFormat = "dynamic/features/craft/themes/{0}/popups";

        /// <summary>
        /// These take a mechanic folder and then a theme or id folder under bingo_modules.
        /// </summary>
        public const string CollectionMechanicsPreRoundFormat = "dynamic/features/bingo_modules/{0}/{1}/pre_round_elements";
        public const string CollectionMechanicsConfigFormat = "dynamic/features/bingo_modules/{0}/{1}/config";

        /// <summary>
        /// This is a fixed bundle path for the login reward popup.
        /// </summary>
        public const string LoginRewardsBundleId = "dynamic/features/popups/login_reward";

        #region Bingo For Blitzmas

        /// <summary>
        /// This is computed at type initialization by filling the private AlbumPathFormat with
        /// blitzmas and appending a new slot. The result,
        /// dynamic/features/albums/blitzmas/gc/{0}/scene.object, is itself a one-slot template.
        /// </summary>
        public static readonly string BlitzmasAlbumRewardsPathFormat = string.Format(AlbumPathFormat, "blitzmas") + "gc/{0}/scene.object";

        #endregion

        #region Big Win Wheels

        /// <summary>
        /// These two static readonly literals point into the External_Features_Slots_WinWheels
        /// package folder as full paths. They are not joined onto that constant.
        /// </summary>
        public static readonly string BigWinWheelsMainScenePath = "external/features/slots/win_wheels/scene.object";
        public static readonly string BigWinWheelsLootTooltipViewPath = "external/features/slots/win_wheels/loot_info_tooltip.object";

        #endregion

        /// <summary>
        /// Package entries resume here with Origin under external/ instead of builtin/. Most use
        /// WEIGHT_8.
        /// </summary>
        [Package(Origin = "external/features/bingo_modules/new_trivia", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_BingoModules_NewTrivia = "external/features/bingo_modules/new_trivia";

        [Package(Origin = "external/features/bingo_modules/new_trivia_external/minigame", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_BingoModules_NewTriviaExternal_Minigame = "external/features/bingo_modules/new_trivia_external/minigame";

        [Package(Origin = "external/features/bingo_modules/new_trivia_external/summary", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_BingoModules_NewTriviaExternal_Summary = "external/features/bingo_modules/new_trivia_external/summary";

        /// <summary>
        /// Only the three chat entries set AutoDownload to true; every other package entry leaves
        /// it unset. The two chat folders share WEIGHT_12296, while emoticons uses WEIGHT_24.
        /// </summary>
        [Package(Origin = "external/features/chat/block_list", Checkpoint = Checkpoints.WEIGHT_12296, AutoDownload = true)]
        public const string External_Features_Chat_BlockList = "external/features/chat/block_list";

        [Package(Origin = "external/features/chat/chat", Checkpoint = Checkpoints.WEIGHT_12296, AutoDownload = true)]
        public const string External_Features_Chat_Chat = "external/features/chat/chat";

        [Package(Origin = "external/features/chat/emoticons", Checkpoint = Checkpoints.WEIGHT_24, AutoDownload = true)]
        public const string External_Features_Chat_Emoticons = "external/features/chat/emoticons";

        [Package(Origin = "external/features/daily_spin", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_DailySpin = "external/features/daily_spin";

        /// <summary>
        /// External rewards takes WEIGHT_262152, while the builtin elements/rewards package uses
        /// WEIGHT_16.
        /// </summary>
        [Package(Origin = "external/features/elements/rewards", Checkpoint = Checkpoints.WEIGHT_262152)]
        public const string External_Features_Elements_Rewards = "external/features/elements/rewards";

        /// <summary>
        /// The three gift center packages share WEIGHT_40. GiftCenterTutorialPage formats page
        /// objects into the tutorial folder.
        /// </summary>
        [Package(Origin = "external/features/gift_center/character_icons", Checkpoint = Checkpoints.WEIGHT_40)]
        public const string External_Features_GiftCenter_CharacterIcons = "external/features/gift_center/character_icons";

        [Package(Origin = "external/features/gift_center/gift_center", Checkpoint = Checkpoints.WEIGHT_40)]
        public const string External_Features_GiftCenter_GiftCenter = "external/features/gift_center/gift_center";

        [Package(Origin = "external/features/gift_center/tutorial", Checkpoint = Checkpoints.WEIGHT_40)]
        public const string External_Features_GiftCenter_Tutorial = "external/features/gift_center/tutorial";

        [Package(Origin = "external/features/lib", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Lib = "external/features/lib";

        /// <summary>
        /// The passport entries and the external popups below all use WEIGHT_8.
        /// </summary>
        [Package(Origin = "external/features/passport/inventory", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Passport_Inventory = "external/features/passport/inventory";

        [Package(Origin = "external/features/passport/passport", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Passport_Passport = "external/features/passport/passport";

        [Package(Origin = "external/features/passport/popups/daubers", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Passport_Popups_Daubers = "external/features/passport/popups/daubers";

        [Package(Origin = "external/features/passport/popups/frames", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Passport_Popups_Frames = "external/features/passport/popups/frames";

        [Package(Origin = "external/features/passport/popups/inventory_flags_popup", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Passport_Popups_InventoryFlagsPopup = "external/features/passport/popups/inventory_flags_popup";

        [Package(Origin = "external/features/popups/about", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Popups_About = "external/features/popups/about";

        [Package(Origin = "external/features/popups/how_to_switch_acc", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Popups_HowToSwitchAcc = "external/features/popups/how_to_switch_acc";

        [Package(Origin = "external/features/popups/is_that_you_ios", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Popups_IsThatYouIos = "external/features/popups/is_that_you_ios";

        [Package(Origin = "external/features/popups/not_vip_redirect_popup", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Popups_NotVipRedirectPopup = "external/features/popups/not_vip_redirect_popup";

        /// <summary>
        /// The two big win versions are separate packages in numbered folders, with the same
        /// checkpoint.
        /// </summary>
        [Package(Origin = "external/features/slots/big_win/version_1", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Slots_BigWin_Version1 = "external/features/slots/big_win/version_1";

        [Package(Origin = "external/features/slots/big_win/version_2", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Slots_BigWin_Version2 = "external/features/slots/big_win/version_2";

        [Package(Origin = "external/features/slots/win_wheels", Checkpoint = Checkpoints.WEIGHT_8)]
        public const string External_Features_Slots_WinWheels = "external/features/slots/win_wheels";

        /// <summary>
        /// The five tournament packages at the end share WEIGHT_524296. Three of them sit under
        /// tournament/bingo_module.
        /// </summary>
        [Package(Origin = "external/features/tournament/bingo_module/item_summary", Checkpoint = Checkpoints.WEIGHT_524296)]
        public const string External_Features_Tournament_BingoModule_ItemSummary = "external/features/tournament/bingo_module/item_summary";

        [Package(Origin = "external/features/tournament/bingo_module/item_summary_bingo_inflow", Checkpoint = Checkpoints.WEIGHT_524296)]
        public const string External_Features_Tournament_BingoModule_ItemSummaryBingoInflow = "external/features/tournament/bingo_module/item_summary_bingo_inflow";

        [Package(Origin = "external/features/tournament/bingo_module/reward_item", Checkpoint = Checkpoints.WEIGHT_524296)]
        public const string External_Features_Tournament_BingoModule_RewardItem = "external/features/tournament/bingo_module/reward_item";

        [Package(Origin = "external/features/tournament/collect_item", Checkpoint = Checkpoints.WEIGHT_524296)]
        public const string External_Features_Tournament_CollectItem = "external/features/tournament/collect_item";

        [Package(Origin = "external/features/tournament/popups", Checkpoint = Checkpoints.WEIGHT_524296)]
        public const string External_Features_Tournament_Popups = "external/features/tournament/popups";
    }
}
