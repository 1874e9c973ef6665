/*
 * Combines the dice data facade and updater with read-only lap counts. It also exposes the
 * current, minimum and maximum progress bar values.
 */
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Common.Data;

namespace BB.Features.Dice.Multiboard.Data
{
	internal interface IMultiboardMinigameContext : IDiceMinigameDataFacade, IDiceMinigameDataUpdater
	{
		int CurrentLap { get; }
		int TotalLaps { get; }
		int CurrentProgressBarValue { get; }
		int MinProgressBarValue { get; }
		int MaxProgressBarValue { get; }
	}
}
