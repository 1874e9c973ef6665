/*
 * UI timing and board-scrolling settings for Snakes and Ladders, with one preset instance holding
 * the default values.
 */
using BB.Features.Dice.Common.Data;

namespace BB.Features.Dice.SnakesAndLadders.Data
{
	public class SnakesAndLaddersUiConfig : MinigameUiConfig
	{
		/// <summary>
		/// A public static field, not readonly, holding one shared instance, so assigning to its
		/// fields changes the defaults for every reader; the "Ms" values are milliseconds.
		/// </summary>
		public static SnakesAndLaddersUiConfig Default = new SnakesAndLaddersUiConfig
		{
			PointsMeterFillDurationMs = 400,
			PointsMeterDelayMs = 300,
			SideMissionUpdateDurationMs = 100,
			MeepleJumpDurationMs = 333,
			MeepleJumpFastDurationMs = 132,
			BoardScrollDamping = 4.0f,
			BoardScrollResistance = 0.0f,
			ButtonScrollModifier = 0.1f,
			BlockingAutoScroll = true,
			ShowOutOfDiceTooltip = true
		};

		public float BoardScrollDamping;
		public float BoardScrollResistance;
		public float ButtonScrollModifier;
		public bool BlockingAutoScroll;

	}
}
