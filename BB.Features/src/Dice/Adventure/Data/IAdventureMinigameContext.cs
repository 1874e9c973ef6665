using BB.Features.Dice.Common.Data;

namespace BB.Features.Dice.Adventure.Data
{
	/// <summary>
	/// Adventure data: the common dice data, read and written.
	/// </summary>
	internal interface IAdventureMinigameContext : IDiceMinigameDataFacade, IDiceMinigameDataUpdater
	{
	}
}
