/*
 * Payload of the daub processing message, holding the array of steps.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	public class DaubAndFillStepsModel
	{
		public DaubAndFillStepModel[] steps;
	}
}
