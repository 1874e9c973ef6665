/*
 * Fills the login mode popup with its options and turns the user's choice into a
 * LoginRequestedEvent, which LoginController handles in HandleEvent. Facebook and guest are always
 * offered, while OneConnect and Apple depend on their settings.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Login;
using Core;
using System.Diagnostics;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Utils;
using BB.OneConnect;
using EventStream;

namespace BB.App.Login
{
	public class LoginModePopupController : LoginModePopupControllerBase
	{
		private readonly IAppleSignInSettings _appleSignInSettings;
		private readonly IBingoBlitzOneConnectSettings _bingoBlitzOneConnectSettings;
		private readonly IEventStream _eventStream;

		public LoginModePopupController(LoginModePopupControllerParameters parameters,
			IShowPopupCommand showPopupCommand,
			IAppleSignInSettings appleSignInSettings, IBingoBlitzOneConnectSettings bingoBlitzOneConnectSettings, IEventStream eventStream)
			: base(parameters, showPopupCommand, eventStream)
		{
			_appleSignInSettings = appleSignInSettings;
			_bingoBlitzOneConnectSettings = bingoBlitzOneConnectSettings;
			_eventStream = eventStream;
		}

		protected override void ConfigureLoginModePopup()
		{
			Popup.WithFacebook();
			Popup.WithGuest();

			if (_bingoBlitzOneConnectSettings.OneConnectEnabled)
			{
				Popup.WithOneConnect();
			}

			if (_appleSignInSettings.Enabled)
			{
				Popup.WithApple();
			}
		}

		protected override void OnLoginModeSelected(LoginMode loginMode)
		{
			// Only choices from a Primary source send the launch-funnel click event, but the
			// bubbling request is dispatched for every source.
			if (this.LoginData.Source == LoginSource.Primary)
			{
				var launchEvent = loginMode.ToButtonClickLaunchEvent();

				// A mode with no mapped event yields a nameless event. That case goes to the
				// debug-only check below instead of being sent.
				if (launchEvent.Name == null)
				{
					HandleButtonClickLaunchEventInstrumentationFailed();
				}
				else
				{
					_eventStream.SendAsync(launchEvent);
				}
			}

			this.DispatchBubblingEvent(new LoginRequestedEvent(loginMode));
		}
		
		/// <summary>
		/// Conditional on DEBUG, so calls are removed in other builds and missing instrumentation
		/// throws only in debug builds.
		/// </summary>
		[Conditional("DEBUG")]
		private static void HandleButtonClickLaunchEventInstrumentationFailed()
		{
			throw new AppException("Each login button should be instrumented in scope of launch funnel.");
		}
	}
}
