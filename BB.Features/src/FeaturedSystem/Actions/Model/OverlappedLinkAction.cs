/*
 * Link action for a feature id, typed as OverlappedLinkAction.
 */
namespace BB.Features.FeaturedSystem.Actions.Model
{
	public class OverlappedLinkAction : LinkActionBase
	{
		public OverlappedLinkAction(ulong featureId) : base(ActionType.OverlappedLinkAction, featureId)
		{

		}
	}
}
