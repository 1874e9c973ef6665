/*
 * Model for a game link action: a link type, its raw scene string, a destination string and
 * optional LinkActionData. Scene strings map to LinkType through a fixed table. CreateLegacy
 * parses the scene and fills all fields, while Create and CreateEmptyAction set only RawLink and
 * leave Link at its default. Destinations in the form "number_number" can be split into two
 * integers for handlers such as album navigation.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Modules.VideoAds.Actions;
using BB.Features.Quests;

namespace BB.Features.FeaturedSystem.Actions.Model
{
    public class GameLinkAction : ActionModel
	{
		/// <summary>
		/// Keys are matched exactly with the dictionary's default string comparison, so a
		/// difference in case or spacing is not found.
		/// </summary>
		private static readonly Dictionary<string, LinkType> StaticLinkTypesMapping = new Dictionary<string, LinkType>
		{
			{ "lobby", LinkType.Lobby },
			{ "popup", LinkType.Popup },
			{ "profile_scene", LinkType.Profile },
			{ "quests_screen", LinkType.Quests },
            { "piggy", LinkType.Piggy },
            { "player_tournament", LinkType.PlayerTournament },
            { "meta_challenge", LinkType.ElementaryMetaChallenge },
            { "dice_meta", LinkType.DiceMetaChallenge },            
			{ "album_rules", LinkType.AlbumRules },
			{ "album_crafting", LinkType.AlbumCrafting },
			{ "album_page", LinkType.AlbumSetPage },
			{ "album", LinkType.AlbumMainPage },
			{ "chef_restaurant", LinkType.ChefRestaurant },
			{ "chef_category", LinkType.ChefCategory },
			{ "chef_rules", LinkType.ChefRules },
			{ "chef_ingredients", LinkType.ChefIngredients },
			{ "chef_golden_pantry", LinkType.ChefGoldenPantry },
			{ "chef_dish", LinkType.ChefDish },
			{ "chef_special_dish", LinkType.ChefSpecialDish },
			{ "chef_tiers_map", LinkType.ChefTiersMap },
			{ "chef_tiers_table", LinkType.ChefTiersTable },
			{ "chef_leader_board", LinkType.ChefLeaderBoard },
			{ "chef_garden", LinkType.ChefGarden },
			{ "chef_feature_area", LinkType.ChefFeatureArea },
			{ "chef_help_friends", LinkType.ChefHelpFriends },
			{ "one_connect", LinkType.OneConnect },
			{ "map_milestone", LinkType.MapMilestone },
			{ "map_milestone_info", LinkType.MapMilestoneInfo },
			{ "save_up", LinkType.SaveUpGame },
			{ "daily_bonus", LinkType.DailyBonus },
			{ "edit_profile", LinkType.EditProfile },
			{ "inventory_postcards", LinkType.InventoryPostcards },
			{ "rate_us", LinkType.RateUs },
			{ "contact_us", LinkType.ContactUs },
			{ "friends_center", LinkType.FriendsCenter },
			{ "friends_requests", LinkType.FriendsRequests },
			{ "friends_profile", LinkType.FriendsProfile },
			{ "sync_fb_friends", LinkType.SyncAllFbFriends },
			{ "video_ads", LinkType.VideoAds },
			{ "ccpa_privacy_policy", LinkType.CcpaPrivacyPolicy },
			{ "show_request_idfa_tracking_dialog", LinkType.ShowRequestIdfaTrackingDialog },
			{ "open_notifications_settings", LinkType.OpenNotificationsSettings },
            { "pvp", LinkType.Pvp }
        };

		public readonly LinkActionData Data;

		private GameLinkAction(LinkActionData data) : base(ActionType.GameLink)
		{
			Data = data;
		}

		public string Destination
		{
			get; private set;
		}
		
		public string RawLink
		{
			get; private set;
		}
		
		public LinkType Link
		{
			get; private set;
		}
		
		public static GameLinkAction CreateLegacy(string destination, string rawLink)
		{
			var link = ParseLink(rawLink);

			// Only video ads links get link data; every other legacy link has null Data.
			return new GameLinkAction(link == LinkType.VideoAds
				? new VideoAdsLinkActionData()
				: null)
			{
				Link = link,
				RawLink = rawLink,
				Destination = destination
			};
		}

		/// <summary>
		/// Link and Destination stay at their defaults; only the raw string is kept.
		/// </summary>
		public static GameLinkAction CreateEmptyAction(string rawLink)
		{
			return new GameLinkAction(null)
			{
				RawLink = rawLink,
			};
		}
		
		public static GameLinkAction Create(LinkActionData linkActionData, string link)
		{
			return new GameLinkAction(linkActionData)
			{
				RawLink = link,
			};
		}

		/// <summary>
		/// Splits a destination like "12_34" into 12 and 34. For any other form both outputs are 0
		/// and the result is false.
		/// </summary>
		public bool TryParseDestination(out int featureId, out int itemId)
		{
			itemId = 0;

			if (TryParseDestination(out featureId, out string itemIdStr))
			{
				itemId = int.Parse(itemIdStr);
				return true;
			}

			return false;
		}

		public static bool IsSupportedByDeeplink(string scene)
		{
			// Only "profile_scene" is rejected; any other string, including scenes absent from the
			// mapping, counts as supported.
			switch (scene)
			{
				case "profile_scene":
					return false;

				default:
					return true;
			}
		}

		public static bool TryParseLink(string link, out LinkType linkType)
		{
			return StaticLinkTypesMapping.TryGetValue(link, out linkType);
		}
		
		/// <summary>
		/// Formats as "scene=&lt;RawLink&gt;&amp;asset=&lt;Destination&gt;".
		/// </summary>
		public override string ToString()
		{
			return $"scene={RawLink}&asset={Destination}";
		}

		private static LinkType ParseLink(string link)
		{
			// Unmapped scene strings become LinkType.Unknown instead of failing.
			return !TryParseLink(link, out var linkType)
				? LinkType.Unknown
				: linkType;
		}

		private bool TryParseDestination(out int featureId, out string itemId)
		{
			// Both parts must be digits only, with a single underscore between them, so "12_" or
			// "a_3" do not match.
			var regex = new System.Text.RegularExpressions.Regex("^(?<first>\\d+)_(?<second>\\d+)$");
			var res = regex.Match(Destination);
			// Outputs are reset before the success check so a failed match reports 0 and null.
			featureId = 0;
			itemId = null;

			if (!res.Success)
			{
				return false;
			}

			featureId = int.Parse(res.Groups["first"].Value);
			itemId = res.Groups["second"].Value;
			return true;
		}
    }
}
