/*
 * Bundles the global, friends and class leaderboards with the selected board type and the chef
 * points visibility threshold, all set once in the constructor. Nothing here compares points to
 * the threshold; IsChefPointsThresholdReached is taken as given.
 */
namespace BB.Features.Chef.Domain.Models
{
	internal class ChefLeaderBoardsModel
	{
		/// <summary>
		/// Because this is a const, its value is compiled into any code that reads it.
		/// </summary>
		public const int ShowUserRankThreshold = 100000;

		public readonly GlobalChefLeaderBoardModel Global;
		public readonly FriendsChefLeaderBoardModel Friends;
		public readonly ClassChefLeaderBoardModel ChefClass;
		public readonly ChefLeaderBoardType CurrentLeaderBoardType;
		public readonly int VisibilityChefPointsThreshold;
		public readonly bool IsChefPointsThresholdReached;

		public ChefLeaderBoardsModel(GlobalChefLeaderBoardModel global, FriendsChefLeaderBoardModel friends, ClassChefLeaderBoardModel chefClass,
			ChefLeaderBoardType currentLeaderBoardType, int visibilityChefPointsThreshold, bool isChefPointsThresholdReached)
		{
			Global = global;
			Friends = friends;
			ChefClass = chefClass;
			CurrentLeaderBoardType = currentLeaderBoardType;
			VisibilityChefPointsThreshold = visibilityChefPointsThreshold;
			IsChefPointsThresholdReached = isChefPointsThresholdReached;
		}
	}
}
