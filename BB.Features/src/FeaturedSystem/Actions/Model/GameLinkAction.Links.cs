/*
 * Defines the string names that game links carry and the LinkType targets they lead to. No code
 * here ties the two together, and they do not line up one to one: some spellings differ, several
 * constants have no member, and the enum adds targets of its own. Adding a link can therefore mean
 * a new constant, a new member, or both, each added by hand.
 */
using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.FeaturedSystem.Actions.Model
{
	public static class GameLinksList
	{
		public const string Lobby = "lobby";
		public const string Popup = "popup";
		/// <summary>
		/// The profile scene link pairs with the Profile member; there is no ProfileScene member.
		/// </summary>
		public const string ProfileScene = "profile_scene";
		public const string QuestsScreen = "quests_screen";
		/// <summary>
		/// City and DynamicCity have no LinkType member.
		/// </summary>
		public const string City = "city";
		public const string DynamicCity = "dynamic_city";
		/// <summary>
		/// "meta_challenge" pairs with ElementaryMetaChallenge, while the dice variant uses the
		/// shorter "dice_meta".
		/// </summary>
		public const string MetaChallenge = "meta_challenge";
		public const string DiceMetaChallenge = "dice_meta";
		public const string Piggy = "piggy";
		public const string PlayerTournament = "player_tournament";
		public const string SaveUpGame = "save_up";
		public const string DailyBonus = "daily_bonus";
		public const string RateUs = "rate_us";
		public const string ContactUs = "contact_us";
		/// <summary>
		/// VipChatBox also has no LinkType member.
		/// </summary>
		public const string VipChatBox = "vip_chatbox";
		public const string AlbumRules = "album_rules";
		public const string AlbumCrafting = "album_crafting";
		public const string AlbumSetPage = "album_page";
		/// <summary>
		/// The main album page is the bare "album", and the other album names add a suffix to it.
		/// </summary>
		public const string AlbumMainPage = "album";
		public const string ChefRestaurant = "chef_restaurant";
		public const string ChefCategory = "chef_category";
		public const string ChefRules = "chef_rules";
		public const string ChefIngredients = "chef_ingredients";
		public const string ChefGoldenPantry = "chef_golden_pantry";
		public const string ChefDish = "chef_dish";
		public const string ChefSpecialDish = "chef_special_dish";
		public const string ChefTiersMap = "chef_tiers_map";
		public const string ChefTiersTable = "chef_tiers_table";
		public const string ChefLeaderBoard = "chef_leader_board";
		public const string ChefGarden = "chef_garden";
		public const string ChefFeatureArea = "chef_feature_area";
		public const string ChefHelpFriends = "chef_help_friends";
		public const string OneConnect = "one_connect";
		public const string MapMilestone = "map_milestone";
		public const string MapMilestoneInfo = "map_milestone_info";
		public const string EditProfile = "edit_profile";
		public const string InventoryPostcards = "inventory_postcards";
		public const string FriendsCenter = "friends_center";
		public const string FriendsRequests = "friends_requests";
		public const string FriendsProfile = "friends_profile";
		public const string SyncAllFbFriends = "sync_fb_friends";
		public const string VideoAds = "video_ads";
		public const string CcpaPrivacyPolicy = "ccpa_privacy_policy";

		/// <summary>
		/// None of the five team links has a LinkType member.
		/// </summary>
		public const string TeamHome = "team_home_or_create";
		public const string FindTeam = "find_team";
		public const string InviteFriendsToTeam = "invite_friends";
		public const string InvitationsToTeam = "team_invitations";
		public const string RequestsToTeam = "team_requests";

		/// <summary>
		/// Of the two idfa links, only the dialog link has a LinkType member.
		/// </summary>
		public const string UpdateIdfaTrackingStatus = "update_idfa_tracking_status";
		public const string ShowRequestIdfaTrackingDialog = "show_request_idfa_tracking_dialog";

		public const string OpenNotificationsSettings = "open_notifications_settings";
		public const string Pvp = "pvp";
	}
	
	/// <summary>
	/// Members are numbered implicitly from 0 in declaration order, so Unknown is the default value
	/// and inserting a member shifts every later value. The order also differs from the constants'
	/// order: the album main page comes first here but last among the album constants.
	/// </summary>
	public enum LinkType {
		Unknown,
		Lobby,
		Popup,
		Profile,
		Quests,
		ElementaryMetaChallenge,
		DiceMetaChallenge,
		Piggy,
		PlayerTournament,
		SaveUpGame,
		AlbumMainPage,
		AlbumCrafting,
		AlbumRules,
		AlbumSetPage,
		ChefRestaurant,
		ChefCategory,
		ChefIngredients,
		ChefGoldenPantry,
		ChefRules,
		ChefDish,
		ChefSpecialDish,
		ChefTiersMap,
		ChefTiersTable,
		ChefLeaderBoard,
		ChefGarden,
		ChefFeatureArea,
		ChefHelpFriends,
		OneConnect,
		MapMilestone,
		MapMilestoneInfo,
		DailyBonus,
		EditProfile,
		InventoryPostcards,
		RateUs,
		ContactUs,
		FriendsCenter,
		FriendsRequests,
		FriendsProfile,
		SyncAllFbFriends,
		VideoAds,
		CcpaPrivacyPolicy,
		ShowRequestIdfaTrackingDialog,
		OpenNotificationsSettings,
		Pvp,
		// Targets the chef's banners close the feature for; no link name maps to them yet.
		Chef,
		Inventory,
		CookingTable
	}
}
