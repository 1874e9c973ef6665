/*
 * Immutable snapshot of the dice bar for one round summary. DiceProgressState starts the bar at
 * ValueBeforeRound, ends it at Value, and scales animation times by MaxValue. The rolls label
 * starts at Rolls and gains TotalCollectedRolls.
 */
namespace BB.Bingo.RoomModules.Dice.RoundSummary
{
	public class DiceProgressModel
	{
		public readonly int Rolls;

		public readonly int ValueBeforeRound;
		public readonly int MaxValue;
		public readonly int Value;

		public readonly int TotalCollectedRolls;

		/// <summary>
		/// A value above zero means the bar filled during the round. It is also the number of
		/// flying dice to create.
		/// </summary>
		public readonly int CollectedRollsToDisplay;

		public DiceProgressModel(
			int rolls,
			int valueBeforeRound,
			int maxValue,
			int value,
			int totalCollectedRolls,
			int collectedRollsToDisplay) {
			Rolls = rolls;
			ValueBeforeRound = valueBeforeRound;
			MaxValue = maxValue;
			Value = value;
			TotalCollectedRolls = totalCollectedRolls;
			CollectedRollsToDisplay = collectedRollsToDisplay;
		}
	}
}
