/*
 * User entry as sent by the server, with its snake_case and camelCase keys mapped straight to
 * fields. user_badges is read through JsonStringToObjectConverter instead of default
 * deserialization.
 */
using BB.Features.AchievementBadges;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Converters;
using BB.Features.Communication.User.Dto;
using BB.Features.User.Avatar.Dtos;
using Newtonsoft.Json;

namespace BB.Bingo.Room.Common.Communication.Models
{
	public class UserDataModel
	{
		public UserAvatarDto avatar;
		public int frameId;
		public string fb_user_id;
		public string user_frame;
		public string user;
		public string user_badge;
		public string user_flag;
		public int user_data_id;
		public int current_rank;
		public string user_access_level;
		public int cityMode;
		public int rankCoins;
		public int rankCredits;
		public string friend_user_id;

		[JsonConverter(typeof(JsonStringToObjectConverter))]
		public CompletedAchievementBadgeDto[] user_badges;
	}
}
