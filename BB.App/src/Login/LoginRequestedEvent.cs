/*
 * Bubbling request to authenticate with a chosen LoginMode, handled by LoginController.
 */
using BB.Controllers;
using BB.Features.Communication;

namespace BB.App.Login
{
	public sealed class LoginRequestedEvent : IEvent
	{
		public readonly LoginMode LoginMode;

		public LoginRequestedEvent(LoginMode loginMode)
		{
			LoginMode = loginMode;
		}
	}
}
