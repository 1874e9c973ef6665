/*
 * Turns a SaveUp API result into a plain operation result for a controller: the data is returned
 * when there is some, and an empty result otherwise.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Coloring.Common.Event;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using Core;

namespace BB.Features.Coloring.Common.Utils
{
	internal static class ColoringCommunicationUtils
	{
		public static async Task<IOperationResult<T>> ProcessApiCallAsync<T>(this ControllerBase controller, Task<IOperationResult<SaveUpDataModel<T>>> getDataOperationTask)
		{
			IOperationResult<SaveUpDataModel<T>> operationResult = await getDataOperationTask;

			// The stop token and cancellation are checked first, so Result is never read for a
			// cancelled call.
			if (controller.StopToken.IsCancellationRequested || operationResult.IsCancelled)
			{
				return new OperationResult<T>();
			}

			SaveUpDataModel<T> result = operationResult.Result;
			if (result.HasData)
			{
				return new OperationResult<T>(result.Data);
			}

			if (result.GameStatus == SaveUpGameStatus.Expired)
			{
				// An expired game also raises a close request carrying the failure data, bubbling
				// up from the controller.
				controller.DispatchBubblingEvent(new ColoringRequestCloseEvent(result.FailedData));
				return new OperationResult<T>();
			}

			return new OperationResult<T>();
		}
	}
}
