/*
 * Executes one ActionModel under a controller; the OperationResult carries Unit, so it holds only
 * the outcome and no payload.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;
using Core;
using Monosyne;

namespace BB.Features.FeaturedSystem
{
	public interface IHandleStandaloneFeatureCommand
	{
		Task<OperationResult<Unit>> ExecuteAsync(ControllerBase controller, ActionModel model);
	}
}
