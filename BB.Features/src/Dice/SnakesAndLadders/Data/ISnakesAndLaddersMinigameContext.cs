using BB.Features.Dice.Common.Data;

namespace BB.Features.Dice.SnakesAndLadders.Data
{
	/// <summary>
	/// Snakes and ladders data: the common dice data, read and written.
	/// </summary>
	internal interface ISnakesAndLaddersMinigameContext : IDiceMinigameDataFacade, IDiceMinigameDataUpdater
	{
	}
}
