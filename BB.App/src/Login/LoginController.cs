/*
 * Drives one login sequence. On start it chooses a path from the preliminary authentication, the
 * screen mode or the stored last login type, then either authenticates at once or shows the login
 * view. Every attempt goes through AuthenticateAsync, which wraps the authenticate command in a
 * network execution strategy; that strategy's handlers show popups, retry, or fall back to the
 * login view through HandleAuthenticationFailedAsync. A LoginRequestedEvent starts a further
 * attempt, and a CloseSession with a DeviceBan or Relogin reason re-authenticates with the last
 * attempted mode. Success completes the controller with a LoginControllerResult, while
 * _loginData's auto-connected flag and _lastAttemptLoginMode carry state between these paths.
 */
using ApiCommunication.Exceptions;
using BB.App.EventStreaming;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.ErrorHandling;
using BB.Features.Login;
using BB.Features.Monitoring;
using BB.Features.Settings;
using BB.Features.Session;
using BB.MonosyneExt;
using Core;
using Telrania.Http.Exceptions;
using EventStream;
using BB.SocialNetwork;
using System;
using System.Threading.Tasks;
using BB.Features.Ftue.PartLoading;
using Monosyne.Threading;
using Ioc;
using BB.Utils;

namespace BB.App.Login
{
    /// <summary>
    /// Immutable input for LoginController. When PreliminaryAuthentication is set, OnStart
    /// authenticates with it and ignores Mode.
    /// </summary>
    public class LoginControllerParameters
    {
        public readonly LoginScreenMode Mode;
        public readonly LoginData LoginData;
        public readonly PreliminaryAuthenticationData PreliminaryAuthentication;

        /// <summary>
        /// RootController's form after a closed session: no preliminary authentication.
        /// </summary>
        public LoginControllerParameters(LoginScreenMode mode, LoginData data) : this(mode, data, null)
        {
        }

        /// <summary>
        /// Used when an authentication task has been created elsewhere. Its LoginMode and LoginTask
        /// are passed to AuthenticateAsync, which then does not build the request from LoginData.
        /// </summary>
        public LoginControllerParameters( LoginScreenMode mode, LoginData data, PreliminaryAuthenticationData preliminaryAuthentication )
        {
            this.Mode = mode;
            this.LoginData = data;
            this.PreliminaryAuthentication = preliminaryAuthentication;
        }
    }

    /// <summary>
    /// Completes with a LoginControllerResult only after a successful authentication. After a
    /// failed attempt it keeps running, usually with the login view shown.
    /// </summary>
    public class LoginController : ControllerWithResultBase<LoginControllerResult>
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger( "LoginController" );

        private readonly ApplicationSettings _applicationSettings;
        private readonly IEventStream _eventStream;
        private readonly IInstrumentationFacade _instrumentationFacade;
        /// <summary>
        /// Invoked once per attempt in GetNetworkExecutionStrategy, so each attempt builds its
        /// policy from a fresh builder.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IShowUpdatePopupCommand _showUpdatePopupCommand;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly IShowLoginForbiddenForNonVipUserPopupCommand _showLoginForbiddenForNonVipUserPopupCommand;
        private readonly InstrumentationEventAggregator _instrumentationEventAggregator;
        private readonly ILoginViewSettings _loginViewSettings;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly LoginScreenMode _mode;
        private readonly PreliminaryAuthenticationData _preliminaryAuthentication;
        private readonly IAuthenticateCommand _authenticateCommand;
        private readonly ILoginPromptSourceContext _loginPromptSourceContext;
        private readonly FtuePartLoadingEventAggregator _partLoadingEventAggregator;
        private readonly IExternalAutoLoginProxy _externalAutoLoginProxy;
        private readonly MonitoringEventAggregator _monitoringEventAggregator;
        private readonly LoginData _loginData;
        

        /// <summary>
        /// Mode of the most recent attempt. It is read when a cancelled attempt picks its prompt
        /// source and when a DeviceBan or Relogin session close re-authenticates.
        /// </summary>
        private LoginMode _lastAttemptLoginMode;
        /// <summary>
        /// Created lazily by TryCreateViewController and then reused. It is removed from the
        /// hierarchy at each attempt and on stop, and disposed only in OnDispose. It stays null
        /// while the login view setting is disabled.
        /// </summary>
        private LoginViewController _loginViewController;
      
        

        public LoginController(
            LoginControllerParameters parameters,
            ApplicationSettings applicationSettings,
            IEventStream eventStream,
            IInstrumentationFacade instrumentationFacade,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IShowUpdatePopupCommand showUpdatePopupCommand,
            ISessionEventAggregator sessionEventAggregator,
            IShowErrorPopupCommand showErrorPopupCommand,
            IShowLoginForbiddenForNonVipUserPopupCommand showLoginForbiddenForNonVipUserPopupCommand,
            InstrumentationEventAggregator instrumentationEventAggregator,
            ILoginViewSettings loginViewSettings,
            ICreateControllerCommand createControllerCommand,
            IAuthenticateCommand authenticateCommand,
            ILoginPromptSourceContext loginPromptSourceContext,
            FtuePartLoadingEventAggregator partLoadingEventAggregator,
            IExternalAutoLoginProxy externalAutoLoginProxy,
            MonitoringEventAggregator monitoringEventAggregator 
        )
        {
            _applicationSettings = applicationSettings;
            _eventStream = eventStream;
            _instrumentationFacade = instrumentationFacade; 
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _showUpdatePopupCommand = showUpdatePopupCommand;
            _mode = parameters.Mode;
            _loginData = parameters.LoginData;
            _preliminaryAuthentication = parameters.PreliminaryAuthentication;
            _sessionEventAggregator = sessionEventAggregator;
            _showErrorPopupCommand = showErrorPopupCommand;
            _showLoginForbiddenForNonVipUserPopupCommand = showLoginForbiddenForNonVipUserPopupCommand;
            _instrumentationEventAggregator = instrumentationEventAggregator;
            _loginViewSettings = loginViewSettings;
            _createControllerCommand = createControllerCommand;
            _authenticateCommand = authenticateCommand;
            _loginPromptSourceContext = loginPromptSourceContext;
            _partLoadingEventAggregator = partLoadingEventAggregator;
            _externalAutoLoginProxy = externalAutoLoginProxy;
            _monitoringEventAggregator = monitoringEventAggregator;
        }
        
       
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            
        }

        protected override void OnStart()
        {
            // Subscribed here and unsubscribed in OnStop, so session closes are handled only while
            // the controller runs.
            _sessionEventAggregator.CloseSession.Subscribe(OnCloseSessionRequested);

            Log.Info($"Login with `{_mode}` mode");
            Log.Info($"Last login type: `{_applicationSettings.LastLoginType.Value}`");
            Log.Info($"With preliminary authentication: `{_preliminaryAuthentication != null}`");
            Log.Info($"With externalAutoLoginProxy HasStatus: `{_externalAutoLoginProxy.HasStatus}`");

            // Reading the external status clears it, so it applies to this start only; with no
            // status the attempt counts as auto-connected. The Standalone paths ignore this value
            // and always pass true.
            var autoConnected = _externalAutoLoginProxy.HasStatus ? _externalAutoLoginProxy.GetStatusAndClear() : true;

            // A preliminary authentication takes precedence over every screen mode.
            if ( _preliminaryAuthentication != null )
            {
                Login( _preliminaryAuthentication );
            }
            else if (_mode == LoginScreenMode.AsLogout )
            {
                AddLoginViewControllerAndReportFirstView(LoginPromptSource.Logout);
            }
            else if (_mode == LoginScreenMode.AsLastLoginMode )
            {
                // For example, a stored Apple type marks the login data with autoConnected and
                // calls LoginToApple. Invalid means there is no previous login, so the login view
                // is shown instead of authenticating.
                switch ( _applicationSettings.LastLoginType.Value )
                {
                    case LoginMode.Facebook:
                        _loginData.WithAutoConnected(autoConnected);
                        LoginToFacebook();
                        break;

                    case LoginMode.OneConnect:
                        _loginData.WithAutoConnected(autoConnected);
                        LoginToOneConnect();
                        break;

                    case LoginMode.Apple:
                        _loginData.WithAutoConnected(autoConnected);
                        LoginToApple();
                        break;

                    case LoginMode.Standalone:
                        _loginData.WithAutoConnected(true);
                        StandaloneLogin();
                        break;

                    case LoginMode.Invalid:
                        AddLoginViewControllerAndReportFirstView(LoginPromptSource.EmptyLastUserCache);
                        break;
                }
            }

            else if (_mode == LoginScreenMode.SocialLogin)
            {
                _loginData.WithAutoConnected(autoConnected);
                LoginToFacebook();
            }
            else if (_mode == LoginScreenMode.OneConnectLogin)
            {
                _loginData.WithAutoConnected(autoConnected);
                LoginToOneConnect();
            }
            else if (_mode == LoginScreenMode.StandaloneLogin)
            {
                _loginData.WithAutoConnected(true);
                StandaloneLogin();
            }
            else if (_mode == LoginScreenMode.AppleLogin)
            {
                _loginData.WithAutoConnected(autoConnected);
                LoginToApple();
            }
        }

        protected override void OnStop()
        {
            RemoveLoginViewController();

            _sessionEventAggregator.CloseSession.Unsubscribe(OnCloseSessionRequested);
        }

        protected override void OnDispose()
        {
            _loginViewController.DisposeIfNotNull();
        }

        /// <summary>
        /// Consumes LoginRequestedEvent and starts that mode's attempt without changing the
        /// auto-connected flag. A mode other than the four handled ones throws, and other events go
        /// to the base class.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case LoginRequestedEvent loginRequestedEvent:
                    switch (loginRequestedEvent.LoginMode)
                    {
                        case LoginMode.Standalone:
                            StandaloneLogin();
                            break;

                        case LoginMode.Facebook:
                            LoginToFacebook();
                            break;

                        case LoginMode.OneConnect:
                            LoginToOneConnect();
                            break;

                        case LoginMode.Apple:
                            LoginToApple();
                            break;

                        default:
                            throw new ArgumentOutOfRangeException("loginMode", loginRequestedEvent.LoginMode, null);
                    }
                    
                    return true;
            }
            
            return base.HandleEvent(e);
        }

        /// <summary>
        /// Wraps the authenticate command in a delegate for the strategy overload below. The
        /// part-loading Started event is raised each time the delegate runs.
        /// </summary>
        private Task AuthenticateAsync(LoginMode loginMode, Task<AuthenticateResult> authenticateTask = null)
        {
            return AuthenticateAsync(loginMode, () => {
                try 
                {
                    _partLoadingEventAggregator.Started.Raise();
                    return authenticateTask != null 
                        ? _authenticateCommand.ExecuteAsync(loginMode, authenticateTask, ViewContext, StopToken) 
                        : _authenticateCommand.ExecuteAsync(loginMode, _loginData, ViewContext, StopToken);
                }
                finally 
                {
                    // Clearing the captured task means that a second run of the delegate, such as
                    // a retry after a lost connection, authenticates from _loginData instead of
                    // reusing the preliminary task.
                    authenticateTask = null;
                }   
            });
        }

        /// <summary>
        /// Builds the error policy for one attempt. Cancellation goes to the failure handler with
        /// no exception, and a missing response marks the data auto-connected and continues. Lost
        /// internet shows a popup and retries, API error 998 shows the non-VIP popup, and
        /// DarkDeprecationException shows the no-longer-supported update popup. An AppException
        /// goes to the failure handler and continues. A SocialNetworkException shows a popup with
        /// the mode's code, and other recoverable errors show code 500.
        /// </summary>
        private IExecutionStrategy<AuthenticationResponse> GetNetworkExecutionStrategy(LoginMode loginMode)
        {
            // Only the social-network error popup uses this per-mode code.
            var errorCode = GetAuthenticationErrorCode(loginMode);
			
            return _networkExecutionStrategyBuilderFactory()
                .ExecuteIf<OperationCanceledException>(_ => HandleAuthenticationFailedAsync())
                .ExecuteAndContinueIf<NoResponseException>(_ => SetAutoConnectionAsync())
                .ShowConnectionLostPopupAndRetryIfNoInternet(ViewContext, StopToken)
                .ExecuteIf<ApiResponseException>(OnLoginForbiddenForNonVipUserAsync, are => are.ErrorCode == 998)
                .ExecuteIf<DarkDeprecationException>(OnKillSwitchAsync)
                .ExecuteAndContinueIf<AppException>(HandleAuthenticationFailedAsync)
                .ShowErrorPopupIf<SocialNetworkException>(errorCode, ViewContext, StopToken)
                .ShowErrorPopupIfRecoverableException(500, ViewContext, StopToken)
                .Build<AuthenticationResponse>();

        }

        private Task OnLoginForbiddenForNonVipUserAsync(ApiResponseException exception)
        {
            return _showLoginForbiddenForNonVipUserPopupCommand.ExecuteAsync(exception.Response, ViewContext, StopToken);
        }

        private Task OnKillSwitchAsync(DarkDeprecationException exception)
        {
            return _showUpdatePopupCommand.ExecuteAsync(ViewContext, StopToken, UpdatePopupType.NoLongerSupport);
        }

        private Task SetAutoConnectionAsync()
        {
            _loginData.WithAutoConnected(true);
            return Task.CompletedTask;
        }

        private void RemoveLoginViewController()
        {
            if (_loginViewController != null)
            {
                RemoveController(_loginViewController, false);
            }
        }

        /// <summary>
        /// Restores a usable state after a failed or cancelled attempt. It does nothing once the
        /// controller is no longer alive, for example after stop.
        /// </summary>
        private Task HandleAuthenticationFailedAsync(AppException exception = null)
        {
            if (!IsControllerAlive)
                return Task.CompletedTask;

            // Pairs with the Started event that is raised when the authenticate delegate runs.
            _partLoadingEventAggregator.Canceled.Raise();
            
            // A cancellation falls back to a Standalone attempt, without prompting, when the last
            // successful login was Standalone. Otherwise a cancelled Facebook attempt reports
            // ReloginCancelled, while a cancelled Standalone attempt reports LoginCancelled. An
            // exception reports SocialLoginFailed for SocialNetworkException and LoginIncomplete
            // for any other AppException.
            if (exception == null && _applicationSettings.LastSuccessfulLoginType.Value == LoginMode.Standalone)
            {
                _loginData.WithAutoConnected(true);
                StandaloneLogin();
            }
            else if (exception == null)
            {
                AddLoginViewController(_lastAttemptLoginMode.In(LoginMode.Invalid, LoginMode.Standalone) ? LoginPromptSource.LoginCancelled : LoginPromptSource.ReloginCancelled);
            }
            else
            {
                AddLoginViewController(exception is SocialNetworkException ? LoginPromptSource.SocialLoginFailed : LoginPromptSource.LoginIncomplete);
            }

            return Task.CompletedTask;
        }


        /// <summary>
        /// The prompt source is reported only when a view exists, so with the login view disabled
        /// nothing is shown or reported.
        /// </summary>
        private void AddLoginViewController(LoginPromptSource promptSource)
        {
            TryCreateViewController();

            if (_loginViewController != null)
            {
                _loginPromptSourceContext.HandleLoginViewShown(promptSource);
                AddController(_loginViewController);
            }
        }

        private void TryCreateViewController()
        {
            if (!_loginViewSettings.Enabled)
                return;

            if (_loginViewController != null)
                return;

            // Created with a null parameter on this controller's view context and canvas.
            _loginViewController = _createControllerCommand.CreateController<LoginViewController>(null, ViewContext, Canvas);
        }
        
        /// <summary>
        /// Fire-and-forget entry points: each one starts an attempt and returns to its caller
        /// before the attempt finishes.
        /// </summary>
        private async void Login(PreliminaryAuthenticationData preliminaryAuthentication)
        {
            await AuthenticateAsync(preliminaryAuthentication.LoginMode, preliminaryAuthentication.LoginTask);
        }
            
        private async void StandaloneLogin()
        {
            await AuthenticateAsync(LoginMode.Standalone);
        }
        
        private async void LoginToFacebook()
        {
            await AuthenticateAsync(LoginMode.Facebook);
        }

        private async void LoginToOneConnect()
        {
            await AuthenticateAsync(LoginMode.OneConnect);
        }

        private async void LoginToApple()
        {
            await AuthenticateAsync(LoginMode.Apple);
        }

        /// <summary>
        /// Runs one attempt. The view is removed before the request so it is not on screen during
        /// authentication. After the await, a dead controller ignores the result.
        /// </summary>
        private async Task AuthenticateAsync(LoginMode loginMode, Func<Task<AuthenticationResponse>> authenticateFunc)
        {
            _lastAttemptLoginMode = loginMode;

            RemoveLoginViewController();
            ReportFirstViewDisplayed();
			
            var networkExecutionStrategy = GetNetworkExecutionStrategy(loginMode);

            var operationResult = await networkExecutionStrategy.ExecuteAsync(authenticateFunc, StopToken);

            if ( IsControllerDead )
                return;

            // Success clears the stored prompt source, records instrumentation and completes the
            // controller. Failure resets the auto-connected flag, so an attempt that does not set
            // it again runs with it false.
            if ( operationResult.IsCompleted )
            {
                _loginPromptSourceContext.HandleSuccessLogin();
                InstrumentAuthentication( operationResult.Result );
                Complete( new LoginControllerResult( this, operationResult.Result ) );
            }
            else
            {
                _loginData.WithAutoConnected( false );
            }
        }
       
        /// <summary>
        /// Expects at least one account in the response, because only the first is reported.
        /// AuthSessionIndex is static, so it counts successful authentications across controller
        /// instances.
        /// </summary>
        private void InstrumentAuthentication( AuthenticationResponse response )
        {
            LaunchSession.AuthSessionIndex ++;
            _instrumentationFacade.AuthenticationCompleted( response.accounts[ 0 ] );

            _monitoringEventAggregator.EventFired.Raise("SESSION_START");
            // Time since app start is sent in seconds; for example, 2.5 minutes becomes 150.
            _eventStream.SendImmediatelyAsync(GeneratedEvents.SESSION_START((float)Time.SinceAppStart.TotalSeconds));
        }

        /// <summary>
        /// An unsuccessful reason shows an error popup, marshalled to the game thread. DeviceBan
        /// and Relogin then re-authenticate from _loginData with the last attempted mode, so a
        /// single reason can trigger both.
        /// </summary>
        private async void OnCloseSessionRequested(Reason reason )
        {
            if ( !reason.IsSuccessful )
            {
                Canvas.Game.Platform.GameThreadEnvironment.MarshalAsync(() => {
                    _showErrorPopupCommand.ExecuteAsync(reason.ErrorCode, ViewContext, StopToken, reason.ErrorMessage);
                });
               
            }

            if( reason.CloseSessionReason.In(CloseSessionReason.DeviceBan, CloseSessionReason.Relogin))
            {
                await AuthenticateAsync( _lastAttemptLoginMode );
            }
        }
        
        /// <summary>
        /// Raises FirstViewDisplayed two frames later and skips it if the controller is no longer
        /// alive by then. It is called both when OnStart adds the view and at every attempt.
        /// </summary>
        private async void ReportFirstViewDisplayed()
        {
            // nextframe delay
            await Canvas.Game.NextFrameActionPass;
            await Canvas.Game.NextFrameActionPass;

            if ( IsControllerAlive )
            {
                _instrumentationEventAggregator.FirstViewDisplayed.Raise();
            }
        }

        /// <summary>
        /// Maps the mode to the code shown for a SocialNetworkException. Apple gives 530, and
        /// Standalone or any other unlisted mode gives 540.
        /// </summary>
        private static int GetAuthenticationErrorCode(LoginMode loginMode)
        {
            switch (loginMode)
            {
                case LoginMode.OneConnect: return 520;
                case LoginMode.Apple: return 530;
                case LoginMode.Facebook: return 501;
                default: return 540;
            }
        }

        /// <summary>
        /// Used only by OnStart paths. The failure handler calls AddLoginViewController directly
        /// because its attempt has already reported the first view.
        /// </summary>
        private void AddLoginViewControllerAndReportFirstView(LoginPromptSource promptSource)
        {
            AddLoginViewController(promptSource);
            ReportFirstViewDisplayed();
        }
    }
}
