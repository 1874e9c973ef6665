/*
 * Holds one leaderboard entry as read-only data: id, name, rank, chef points, avatar and frame id,
 * all set by the constructor without checks.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Chef.Domain.Models
{
	internal class ChefLeaderBoardUserModel
	{
		public readonly string Id;
		public readonly string Name;
		public readonly int Rank;
		public readonly int ChefPoints;
		public readonly UserAvatarModel Avatar;
		public readonly int FrameId;

		public ChefLeaderBoardUserModel(string id, string name, int rank, int chefPoints, UserAvatarModel avatar, int frameId)
		{
			Id = id;
			Name = name;
			Rank = rank;
			ChefPoints = chefPoints;
			Avatar = avatar;
			FrameId = frameId;
		}
	}
}
