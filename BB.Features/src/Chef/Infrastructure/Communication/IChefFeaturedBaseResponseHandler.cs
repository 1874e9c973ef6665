/*
 * Counterpart of the base response handler for featured responses. The type parameter sits on the
 * interface rather than on each method, so one handler serves a single response type, returned
 * typed or collapsed to an untyped result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IChefFeaturedBaseResponseHandler<TResult> where TResult : ChefFeaturedStatusResponseDtoBase
	{
		Task<OperationResult<TResult>> HandleResponseAsync(
			ControllerBase controller,
			Task<OperationResult<TResult>> responseTask);

		Task<IOperationResult> HandleAsOperationAsync(
			ControllerBase controller,
			Task<OperationResult<TResult>> responseTask);
	}
}
