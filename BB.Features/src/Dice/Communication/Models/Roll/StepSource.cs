/*
 * Names what produced a step: a roll, a forward or backward move, or the extra die.
 */
namespace BB.Features.Dice.Communication.Models.Roll
{
	public enum StepSource
	{
		Roll,
		MoveForward,
		MoveBackward,
		ExtraDice
	}
}
