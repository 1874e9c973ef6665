/*
 * Holds a quest's progress as a current count against a goal; no range is enforced.
 */
namespace BB.Features.QuestsV2.QuestsScreen.Models
{
	public class QuestTileProgressBarModel
	{
		public readonly int Current;
		public readonly int Goal;

		public QuestTileProgressBarModel(int current, int goal)
		{
			this.Current = current;
			this.Goal = goal;
		}
	}
}
