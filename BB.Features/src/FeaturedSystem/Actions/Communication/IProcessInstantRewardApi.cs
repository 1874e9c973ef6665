/*
 * Declares one asynchronous call that takes a read-only string-to-object context and yields a
 * HandleInstantRewardResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Communication
{
	public interface IProcessInstantRewardApi
	{
		Task<HandleInstantRewardResponse> ProcessAsync(IReadOnlyDictionary<string, object> instantRewardServerContext);
	}
}
