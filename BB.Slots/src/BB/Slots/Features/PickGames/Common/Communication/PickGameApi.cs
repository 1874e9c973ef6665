/*
 * Reveals one pick through the slot service and returns the service's reply, which arrives as a
 * separate event result. The wait for that reply starts before the request is sent, so the
 * listener is in place when the reply comes.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Services;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Communication
{
	public class PickGameApi : IPickGameApi
	{
		private readonly ISlotServiceApi _slotServiceApi;

		public PickGameApi(ISlotServiceApi slotServiceApi)
		{
			_slotServiceApi = slotServiceApi;
		}

		public async Task<OperationResult<SpinResultDataModel>> RevealPickAsync(
			SlotModule moduleId,
			ProcessEventRequestArgs args,
			CancellationToken token)
		{
			var responseTask = _slotServiceApi.WaitForEventResultAsync(token);
			var processResult = await _slotServiceApi.ProcessEventAsync(new ProcessEventRequest
			{
				ModuleId = (int)moduleId,
				Args = args
			});
			if (processResult.IsCancelled)
			{
				// If sending the event reports cancellation, a new default result is returned and
				// the pending reply is not awaited.
				return new OperationResult<SpinResultDataModel>();
			}

			return await responseTask;
		}
	}
}
