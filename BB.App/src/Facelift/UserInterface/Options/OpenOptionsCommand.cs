/*
 * Opens the options screen by creating an OptionsController as a child of the given controller. It
 * returns the creation command's task and passes the cancellation token through.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.Options
{
	internal class OpenOptionsCommand : IOpenOptionsCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;

		public OpenOptionsCommand(ICreateControllerCommand createControllerCommand)
		{
			_createControllerCommand = createControllerCommand;
		}

		public Task ExecuteAsync(ControllerBase controller, System.Threading.CancellationToken token)
		{
			return _createControllerCommand.CreateAndAddControllerAsync<OptionsController, Monosyne.Unit>(controller, token: token);
		}
	}
}
