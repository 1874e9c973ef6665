/*
 * Completion result of LoginController, carrying the AuthenticationResponse of the successful
 * attempt.
 */
using BB.Controllers;
using BB.Features.Communication.Authentication.Model;

namespace BB.App.Login
{
	public class LoginControllerResult : ControllerResultBase
	{
		public readonly AuthenticationResponse Response;

		public LoginControllerResult( ControllerBase controller, AuthenticationResponse response ) : base( controller )
		{
			this.Response = response;
		}
	}
}
