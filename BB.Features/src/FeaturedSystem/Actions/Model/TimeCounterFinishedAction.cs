/*
 * Action model tagged with the TimeCounterFinished type that carries no data of its own.
 */
namespace BB.Features.FeaturedSystem.Actions.Model
{
	public class TimeCounterFinishedAction : ActionModel
	{
		public TimeCounterFinishedAction() :
			base(ActionType.TimeCounterFinished)
		{
		}
	}
}
