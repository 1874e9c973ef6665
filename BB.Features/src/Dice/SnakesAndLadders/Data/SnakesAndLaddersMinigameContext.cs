/*
 * Snakes and Ladders data context: hands the model, boosts manager and save-up source straight to
 * the shared dice base and only adds that dice points highlighting is on.
 */
using BB.Features.Boosts;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.GetData.SnakesAndLadders;
using BB.Features.SaveUpGame;
using Monosyne;

namespace BB.Features.Dice.SnakesAndLadders.Data
{
	internal class SnakesAndLaddersMinigameContext : DiceMinigameContextBase, ISnakesAndLaddersMinigameContext
	{
		public SnakesAndLaddersMinigameContext(
			SnakesAndLaddersMinigameModel model,
			IBoostsManager boostsManager,
			SaveUpGameSource source)
			:base(model, boostsManager, source) { }

		/// <summary>
		/// A constant for this minigame, not read from the model.
		/// </summary>
		public override bool IsDicePointsHighlightEnabled => true;
	}
}
