/*
 * One ranked user after conversion; Win and WinType come from the user's Tournament-event rewards,
 * and Rewards is never null when the factory builds it.
 */
using BB.Features.Models.Rewards;
using BB.Features.User.Avatar.Models;

namespace BB.Features.DailyTournaments.Models
{
	public class TournamentUserModel
	{
		public string UserId;
		public string UserName;
		public string Flag;
		public UserAvatarModel Avatar;
		public int AvatarFrameId;
		public int Rank;
		public int Score;
        public long Win;
        public RewardType WinType;
        public RewardModel[] Rewards;
    }
}
