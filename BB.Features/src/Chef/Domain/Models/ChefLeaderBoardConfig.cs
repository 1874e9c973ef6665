/*
 * Holds chef point progress toward the next class, and tracks through two settable flags whether
 * the level-up indication and animation were shown.
 */
namespace BB.Features.Chef.Domain.Models
{
	internal class ChefLeaderBoardConfig
	{
		public readonly int CurrentChefPoints;
		public readonly int NextClassPoints;
		public readonly bool HasChefClassLevelUpHappened;
		public readonly bool HasUserReachedLastChefClass;

		public ChefLeaderBoardConfig(int currentChefPoints, int nextClassPoints, bool hasChefClassLevelUpHappened)
		{
			CurrentChefPoints = currentChefPoints;
			NextClassPoints = nextClassPoints;
			HasChefClassLevelUpHappened = hasChefClassLevelUpHappened;
			// Points at or above the next class threshold mark the last class as reached; for
			// example, 500 of 500 gives true.
			HasUserReachedLastChefClass = CurrentChefPoints >= NextClassPoints;
		}

		public bool ChefClassLevelUpIndicationShowed { get; set; }

		public bool ChefClassLevelUpAnimationShowed { get; set; }

		/// <summary>
		/// The animation is due after a level-up until ChefClassLevelUpAnimationShowed is set.
		/// </summary>
		public bool ShouldShowLevelUpAnimation =>
			HasChefClassLevelUpHappened && !ChefClassLevelUpAnimationShowed;
	}
}
