/*
 * Declares the public mission reward collection command. Besides the chef id, collection source,
 * controller and view context, it takes a scene container node and returns a typed collection
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Infrastructure.Communication
{
	public interface IRequestChefCollectMissionRewardsCommand
	{
		Task<IOperationResult<ChefCollectMissionRewardsResult>> ExecuteAsync(
			int chefId,
			ChefCollectMissionRewardsSource source,
			ControllerBase controller,
			IViewContext viewContext,
			ContainerNode canvas,
			CancellationToken token);
	}
}
