/*
 * Declares the command that requests the active restaurant with a view context and a token,
 * returning the raw response DTO wrapped in an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IRequestActiveRestaurantCommand
	{
		Task<OperationResult<ChefGetActiveRestaurantResponseDto>> ExecuteAsync(
			IViewContext viewContext,
			CancellationToken token);
	}
}
