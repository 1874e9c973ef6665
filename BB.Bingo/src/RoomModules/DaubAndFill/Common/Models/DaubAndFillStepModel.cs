/*
 * One processing step: its id and the actions it performs.
 */
namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	public class DaubAndFillStepModel
	{
		public int id;
		public DaubAndFillActionModel[] actions;
	}
}
