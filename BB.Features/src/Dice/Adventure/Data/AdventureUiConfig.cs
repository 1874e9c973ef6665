/*
 * Timing and display settings for the adventure minigame. They add a progress-update duration and
 * delay in milliseconds to the shared config, and Default hides the base default with adventure
 * values.
 */
using BB.Features.Dice.Common.Data;

namespace BB.Features.Dice.Adventure.Data;

public class AdventureUiConfig : MinigameUiConfig
{
	public int UpdateProgressDurationMs;

	public int UpdateProgressDelayMs;

	public new static AdventureUiConfig Default = new AdventureUiConfig
	{
		PointsMeterFillDurationMs = 400,
		PointsMeterDelayMs = 300,
		SideMissionUpdateDurationMs = 100,
		UpdateProgressDurationMs = 300,
		UpdateProgressDelayMs = 1800,
		MeepleJumpDurationMs = 333,
		MeepleJumpFastDurationMs = 132,
		ShowOutOfDiceTooltip = true
	};
}
