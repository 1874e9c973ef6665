/*
 * Adds a SocialBubbleController as a child of the given controller. It does this only when the
 * login info provider reports Facebook login as supported; otherwise Execute does nothing.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Login.Common;

namespace BB.App.Facelift.UserInterface.SocialBubble
{
	internal class InitializeSocialBubbleCommand : IInitializeSocialBubbleCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly ILoginInfoProvider _loginInfoProvider;

		public InitializeSocialBubbleCommand(ICreateControllerCommand createControllerCommand, ILoginInfoProvider loginInfoProvider)
		{
			_loginInfoProvider = loginInfoProvider;
			_createControllerCommand = createControllerCommand;
		}

		public void Execute(ControllerBase controller)
		{
			// Support is read on each Execute call, not once at construction.
			if (_loginInfoProvider.FacebookLoginSupported)
			{
				_createControllerCommand.CreateAndAddController<SocialBubbleController>(controller);
			}
		}
	}
}
