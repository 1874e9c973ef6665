/*
 * Declares the result codes that chef commands report and a generic handler for pending responses
 * whose payload derives from the common status DTO. Given a controller and a pending operation
 * result, the handler can return the typed result or collapse it to an untyped operation result.
 * It can also map an already finished operation to one of the command result codes.
 */
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Chef.Infrastructure.Communication
{
	public enum ChefApiCommandResult
	{
		Undefined,
		Failed,
		Succeed,
		Maintenance,
		Closed
	}

	internal interface IChefBaseResponseHandler<T> where T : ChefStatusResponseDtoBase
	{
		Task<OperationResult<TResult>> HandleResponseAsync<TResult>(
			ControllerBase controller,
			Task<OperationResult<TResult>> responseTask) where TResult : T;

		Task<IOperationResult> HandleAsOperationAsync<TResult>(
			ControllerBase controller,
			Task<OperationResult<TResult>> responseTask) where TResult : T;

		ChefApiCommandResult HandleAsCommandResult(OperationResult<T> operation);
	}

	/// <summary>
	/// The handler for any chef response: every response DTO derives from the common status DTO.
	/// </summary>
	internal interface IChefBaseResponseHandler : IChefBaseResponseHandler<ChefStatusResponseDtoBase>
	{
	}
}
