/*
 * Opens a LinkModePopupController under the given controller and returns the popup's operation
 * result. The login data it receives is tagged with the social-bubble source. The popup's token is
 * cancelled when either the caller's token or the parent controller's stop token fires.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication;
using BB.Features.Login;
using Core;

namespace BB.App.Facelift.UserInterface.SocialBubble
{
	internal class OpenSocialConnectCommand : IOpenSocialConnectCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;

		public OpenSocialConnectCommand(ICreateControllerCommand createControllerCommand)
		{
			_createControllerCommand = createControllerCommand;
		}

		public async Task<IOperationResult> ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
		{
			// The linked source is disposed only after the awaited popup call has returned, so its
			// token stays valid for the whole popup run.
			using (var cancellation = CancellationTokenSource.CreateLinkedTokenSource(controller.StopToken, token))
			{
				var parameters = new LoginModePopupControllerParameters(LoginData.Create(LoginSource.SocialBubble));
				return await _createControllerCommand.CreateAndAddControllerAsync<LinkModePopupController, LoginModePopupControllerParameters, Monosyne.Unit>(controller, parameters, null, null, viewContext, null, null, cancellation.Token);
			}
		}
	}
}
