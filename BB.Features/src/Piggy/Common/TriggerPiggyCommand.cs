/*
 * Opens the piggy only when the service is available, its status is Maxed and its stored showing
 * source equals the requested source. It resets the showing source to Undefined before opening, so
 * a second call with the same source does nothing. In every other case it returns a completed
 * task.
 */
using BB.Controllers;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using System.Threading.Tasks;

namespace BB.Features.Piggy.Common
{
	internal class TriggerPiggyCommand : ITriggerPiggyCommand
	{
		private readonly IPiggyService _piggyService;
		private readonly IOpenPiggyCommand _openPiggyCommand;

		public TriggerPiggyCommand(IPiggyService piggyService, IOpenPiggyCommand openPiggyCommand)
		{
			_piggyService = piggyService;
			_openPiggyCommand = openPiggyCommand;
		}

		public Task ExecuteAsync(ControllerBase controller, PiggySource source, IViewContext viewContext)
		{
			if (_piggyService.IsAvailable && _piggyService.Info.Status == PiggyStatus.Maxed && _piggyService.Info.ShowingSource == source)
			{
				_piggyService.Info.ShowingSource = PiggySource.Undefined;
				return _openPiggyCommand.ExecuteAsync(controller, source, viewContext);
			}

			return Task.CompletedTask;
		}
	}
}
