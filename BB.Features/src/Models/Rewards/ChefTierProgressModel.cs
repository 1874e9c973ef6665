/*
 * Immutable record of chef tier progress: the previous progress fraction, the previous tier
 * points, and the points the tier requires, all stored as given.
 */
namespace BB.Features.Models.Rewards
{
	public class ChefTierProgressModel
	{
		public readonly float PreviousTierProgress;
		public readonly int PreviousTierPoints;
		public readonly int RequiredTierPoints;

		public ChefTierProgressModel(float previousTierProgress, int previousTierPoints, int requiredTierPoints)
		{
			PreviousTierProgress = previousTierProgress;
			PreviousTierPoints = previousTierPoints;
			RequiredTierPoints = requiredTierPoints;
		}
	}
}
