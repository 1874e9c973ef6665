/*
 * Shared base for link actions, pairing the action type with the target feature id.
 */
namespace BB.Features.FeaturedSystem.Actions.Model
{
	public abstract class LinkActionBase : ActionModel
	{
		public readonly ulong FeatureId;

		protected LinkActionBase(ActionType type, ulong featureId) : base(type)
		{
			FeatureId = featureId;
		}
	}
}
