/*
 * Remembers in a persisted setting why the last session closed and uses that to label the next
 * login prompt. OnCloseSession writes the setting, HandleLoginViewShown reads it for Logout and
 * EmptyLastUserCache prompts, and HandleSuccessLogin clears it. The subscription made in the
 * constructor lasts until Dispose.
 */
using BB.Features.Session;
using BB.Features.Settings;
using BB.Utils;
using System;

namespace BB.App.Login
{
    public sealed class LoginPromptSourceContext : ILoginPromptSourceContext, IDisposable
	{
		private const string LoginPromptSourceKey = "LoginPromptSource";

		private readonly ISessionEventAggregator _eventAggregator;
		private readonly AmbientContext _ambientContext;
		private readonly SettingProperty<string> _loginPromptSourceSetting;

		public LoginPromptSourceContext(ISessionEventAggregator eventAggregator,
			AmbientContext ambientContext,
			ApplicationSetttingsProvider applicationSettingsProvider)
		{
			_eventAggregator = eventAggregator;
			_ambientContext = ambientContext;
			_loginPromptSourceSetting = applicationSettingsProvider.GetOrCreateProperty<string>(LoginPromptSourceKey, string.Empty);
			_eventAggregator.CloseSession.Subscribe(OnCloseSession);
		}

		public void HandleLoginViewShown(LoginPromptSource promptSource)
		{
			// For example, after a session closed with error 7, a later EmptyLastUserCache prompt
			// reports LastSessionClosedWithError_7. An empty stored value, or any other prompt,
			// reports the prompt's own name.
			if (promptSource.In(LoginPromptSource.Logout, LoginPromptSource.EmptyLastUserCache) 
			    && _loginPromptSourceSetting.HasValue
			    && !_loginPromptSourceSetting.Value.IsNullOrEmpty())
			{
				_ambientContext.SetManualConnectionCase(_loginPromptSourceSetting.Value);
			}
			else
			{
				_ambientContext.SetManualConnectionCase(promptSource.Name);
			}
		}

		public void HandleSuccessLogin()
		{
			_loginPromptSourceSetting.Value = string.Empty;
		}

		public void Dispose()
		{
			_eventAggregator.CloseSession.Unsubscribe(OnCloseSession);
		}

		private void OnCloseSession(Reason reason)
		{
			if (!reason.IsSuccessful)
			{
				_loginPromptSourceSetting.Value = LoginPromptSource.AsCloseSessionWithError(reason.ErrorCode).Name;
			}
			else
			{
				// A successful close with any reason not listed here leaves the stored value
				// unchanged.
				switch (reason.CloseSessionReason)
				{
					case CloseSessionReason.Logout:
						_loginPromptSourceSetting.Value = LoginPromptSource.Logout.Name;
						break;

					case CloseSessionReason.OneConnectLogin:
						_loginPromptSourceSetting.Value = LoginPromptSource.OneConnectLogin.Name;
						break;

					case CloseSessionReason.FacebookLogin:
						_loginPromptSourceSetting.Value = LoginPromptSource.FacebookLogin.Name;
						break;

					case CloseSessionReason.AppleLogin:
						_loginPromptSourceSetting.Value = LoginPromptSource.AppleLogin.Name;
						break;
				}
			}
		}
	}
}
