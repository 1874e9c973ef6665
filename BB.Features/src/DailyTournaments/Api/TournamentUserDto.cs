/*
 * One ranked user as the server sends it; avatarFrameId is read through AnyToIntConverter, and the
 * factory takes the Win amount and type from the Tournament-event entries in rewards.
 */
using BB.Features.Communication.Converters;
using BB.Features.User.Avatar.Dtos;
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;

namespace BB.Features.DailyTournaments.Api
{
    public class TournamentUserDto
    {
		public UserAvatarDto avatar;
		public int frameId;
		public string userId;
		public string userName;
		public string flag;
		[JsonConverter(typeof(AnyToIntConverter))]
		public int avatarFrameId;
		public int rank;
		public int score;
        public Communication.Rewards.Dto.RewardDto[] rewards;
	}
}
