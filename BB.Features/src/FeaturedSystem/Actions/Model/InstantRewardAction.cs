/*
 * Instant reward action carrying a read-only context that InstantRewardActionHandler passes
 * unchanged to IProcessInstantRewardApi.ProcessAsync.
 */
using System.Collections.Generic;

namespace BB.Features.FeaturedSystem.Actions.Model
{
	public class InstantRewardAction : ActionModel
	{
		public readonly IReadOnlyDictionary<string, object> InstantRewardServerContext;
		
		public InstantRewardAction(IReadOnlyDictionary<string, object> instantRewardServerContext)
			: base(ActionType.InstantReward)
		{
			InstantRewardServerContext = instantRewardServerContext;
		}
	}
}
