/*
 * Builds error-handling strategies for network calls by adding exception rules to one shared
 * ExecutionStrategyBuilder through chained fluent methods, then producing the strategy with Build.
 * Each public method registers one or more OnException rules. A rule pairs an exception type and
 * an optional predicate with a handler and a Return, Retry or Continue outcome. The handlers
 * report through IErrorHandler, show popups, run caller callbacks, notify the multiple-sessions
 * handler, or raise CloseSession on the session aggregator with a reason and error code. All
 * methods write to the same builder, so rules pile up in call order, and Build passes them to
 * ExecutionStrategyBuilder.Build.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Common;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Session;
using BB.Features.Support;
using BB.Features.Views.Generic;
using BB.Logging;
using BB.Networking;
using BB.SocialNetwork;
using BB.UI.ShowingBehavior;
using Core;
using Telrania.Http.Exceptions;
using Core.Utils;
using AppException = Core.AppException;
using BadResponseException = ApiCommunication.Exceptions.BadResponseException;

namespace BB.Features.ErrorHandling
{
    public class NetworkExecutionStrategyBuilder : INetworkExecutionStrategyBuilder
    {
        /// <summary>
        /// These are reason texts attached to CloseSession events.
        /// ReconnectRequiredExceptionMessage is also the message of the error reported in
        /// HandleReconnectRequiredApiResponseExceptionAsync.
        /// </summary>
        private const string SignatureExceptionCloseSessionMessage = "Wrong signature";
        private const string HaxExceptionCloseSessionMessage = "Server security exception";
        private const string MaintenanceExceptionCloseSessionMessage = "Game under maintenance exception";
        private const string ReconnectRequiredExceptionMessage = "Server requires user to reconnect";

        private readonly IErrorHandler _errorHandler;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IMultipleSessionsHandler _multipleSessionsHandler;
        private readonly IShowReconnectRequiredPopupCommand _showReconnectRequiredPopupCommand;
        private readonly IOpenSupportPageCommand _openSupportPageCommand;
        private readonly ISessionEventAggregator _eventAggregator;
        /// <summary>
        /// The converters are searched in array order, and the first whose CanConvert accepts a
        /// numeric code maps the error description to the reported code. An empty array leaves
        /// every code unchanged.
        /// </summary>
        private readonly IErrorDescriptionToErrorCodeConverter[] _errorDescriptionToErrorCodeConverters;

        /// <summary>
        /// Every configuration method adds rules to this one instance, so repeated calls on the
        /// same NetworkExecutionStrategyBuilder add to its rule set rather than replacing it.
        /// </summary>
        private readonly ExecutionStrategyBuilder _builder;

        public NetworkExecutionStrategyBuilder(
            IErrorHandler errorHandler,
            IShowPopupCommand showPopupCommand,
            IMultipleSessionsHandler multipleSessionsHandler,
            IShowReconnectRequiredPopupCommand showReconnectRequiredPopupCommand,
            IOpenSupportPageCommand openSupportPageCommand,
            ISessionEventAggregator eventAggregator,
            IErrorDescriptionToErrorCodeConverter[] errorDescriptionToErrorCodeConverters)
        {
            _errorHandler = errorHandler;
            _showPopupCommand = showPopupCommand;
            _multipleSessionsHandler = multipleSessionsHandler;
            _showReconnectRequiredPopupCommand = showReconnectRequiredPopupCommand;
            _openSupportPageCommand = openSupportPageCommand;
            _eventAggregator = eventAggregator;
            _errorDescriptionToErrorCodeConverters = errorDescriptionToErrorCodeConverters;

            // The builder is created here rather than injected, so each instance starts with its
            // own empty rule set.
            _builder = new ExecutionStrategyBuilder();
        }

        /// <summary>
        /// The rule has a null handler and the Return outcome, so the matching exception gets no
        /// report and no callback. A null predicate is passed through unchanged.
        /// </summary>
        public INetworkExecutionStrategyBuilder IgnoreIf<TException>(Func<TException, bool> predicate = null) where TException : Exception
        {
            _builder.OnException<TException>(null, predicate)
                .Return();
            
            return this;
        }

        /// <summary>
        /// This works like IgnoreIf, but it also hands result to the builder with the rule, for
        /// strategies produced by Build&lt;TResult&gt;.
        /// </summary>
        public INetworkExecutionStrategyBuilder IgnoreIf<TException, TResult>(TResult result, Func<TException, bool> predicate = null) where TException : Exception
        {
            _builder.OnException<TException, TResult>(result, null, predicate)
                .Return();
            
            return this;
        }

        /// <summary>
        /// The callback runs directly through HandleExceptionAsync, with no error report, and then
        /// the rule's outcome is Return.
        /// </summary>
        public INetworkExecutionStrategyBuilder ExecuteIf<TException>(Func<TException, Task> funcOfTask, Func<TException, bool> predicate = null) where TException : Exception
        {
            _builder.OnException<TException>(e => HandleExceptionAsync(e, funcOfTask), predicate)
                .Return();

            return this;
        }

        /// <summary>
        /// Unlike the overload without a code, this first reports a ReportableError built from
        /// errorCode, message and the exception, and only then runs the callback.
        /// </summary>
        public INetworkExecutionStrategyBuilder ExecuteIf<TException>(int errorCode, Func<TException, Task> funcOfTask, Func<TException, bool> predicate = null, string message = null) where TException : Exception
        {
            _builder.OnException<TException>(e => HandleExceptionAsync(errorCode, e, funcOfTask, message), predicate)
                .Return();

            return this;
        }

        /// <summary>
        /// This is the same handler as ExecuteIf, but registered with the Retry outcome instead of
        /// Return.
        /// </summary>
        public INetworkExecutionStrategyBuilder ExecuteAndRetryIf<TException>(Func<TException, Task> funcOfTask, Func<TException, bool> predicate = null) where TException : Exception
        {
            _builder.OnException<TException>(e => HandleExceptionAsync(e, funcOfTask), predicate)
                .Retry();

            return this;
        }

        /// <summary>
        /// This is the same handler as ExecuteIf, but registered with the Continue outcome.
        /// </summary>
        public INetworkExecutionStrategyBuilder ExecuteAndContinueIf<TException>(Func<TException, Task> funcOfTask, Func<TException, bool> predicate = null) where TException : Exception
        {
            _builder.OnException<TException>(e => HandleExceptionAsync(e, funcOfTask), predicate)
                .Continue();

            return this;
        }

        /// <summary>
        /// Two rules are added with the same type and predicate. The first runs the callback with
        /// Continue, and the second has no handler and uses Return.
        /// </summary>
        public INetworkExecutionStrategyBuilder ExecuteAndIgnoreIf<TException>(Func<TException, Task> funcOfTask, Func<TException, bool> predicate = null) where TException : Exception
        {
            _builder.OnException<TException>(e => HandleExceptionAsync(e, funcOfTask), predicate)
                .Continue();
            
            _builder.OnException<TException>(null, predicate)
                .Return();

            return this;
        }

        /// <summary>
        /// The popup's ReportableError takes errorCode, the optional message and the exception. The
        /// view context and cancellation token are captured when the rule is registered, not when
        /// it runs.
        /// </summary>
        public INetworkExecutionStrategyBuilder ShowErrorPopupIf<TException>(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, Func<TException, bool> predicate = null, string message = null) where TException : Exception
        {
            _builder.OnException<TException>(e => _errorHandler.HandleWithErrorPopupAsync(new ReportableError(errorCode, message, e), viewContext, cancellationToken), predicate)
                .Return();

            return this;
        }

        /// <summary>
        /// The message is always the empty string here, and the rule uses Retry instead of Return.
        /// </summary>
        public INetworkExecutionStrategyBuilder ShowErrorPopupAndRetryIf<TException>(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, Func<TException, bool> predicate = null) where TException : Exception
        {
            _builder.OnException<TException>(e => _errorHandler.HandleWithErrorPopupAsync(new ReportableError(errorCode, "", e), viewContext, cancellationToken), predicate)
                .Retry();

            return this;
        }

        /// <summary>
        /// Only NoResponseException is matched. The connection-lost popup is configured with the
        /// Continue variant, and its result is not inspected.
        /// </summary>
        public INetworkExecutionStrategyBuilder ShowConnectionLostPopupIfNoInternet(IViewContext viewContext, CancellationToken cancellationToken)
        {
            _builder.OnException<NoResponseException>(e => HandleNoResponseExceptionContinueAsync(e, viewContext, cancellationToken))
                .Return();

            return this;
        }

        /// <summary>
        /// The popup is configured with the try-again variant, and the rule uses Retry. The support
        /// page is opened only when the popup completes with the Support action.
        /// </summary>
        public INetworkExecutionStrategyBuilder ShowConnectionLostPopupAndRetryIfNoInternet(IViewContext viewContext, CancellationToken cancellationToken)
        {
            _builder.OnException<NoResponseException>(e => HandleNoResponseExceptionTryAgainAsync(e, viewContext, cancellationToken))
                .Retry();

            return this;
        }

        /// <summary>
        /// Rules are registered in this order: BadResponseException, WrongSignatureException, then
        /// ApiResponseException split by code into Hax, Unknown (sent to the WAF handler) and
        /// GameShutdown. WafHttpResponseException comes between Unknown and GameShutdown. The
        /// remaining ApiResponseException rules cover MultipleSession, ReconnectRequired and the
        /// processingCodes rule, and a final AppException rule closes the list. Every rule uses
        /// Return, and every branch except ReconnectRequired passes funcOfTask to its handler.
        /// </summary>
        public INetworkExecutionStrategyBuilder ExecuteIfRecoverableException(int errorCode, Func<AppException, Task> funcOfTask, string message = null, params int[] processingCodes)
        {
            _builder.OnException<BadResponseException>(e => HandleBadResponseExceptionAsync(errorCode, e, funcOfTask, message))
                .Return()
                .OnException<WrongSignatureException>(e => HandleSignatureClientValidationExceptionAsync(e, funcOfTask, message))
                .Return()
                .OnException<ApiResponseException>(e => HandleHaxExceptionAsync(e, funcOfTask, message), e => e.ErrorCode == (int) ErrorCode.Hax)
                .Return()
                .OnException<ApiResponseException>(e => HandleWafExceptionAsync(e, message, funcOfTask), e => e.ErrorCode == (int)ErrorCode.Unknown)
                .Return()
                .OnException<WafHttpResponseException>(e => HandleWafResponseExceptionAsync(e, funcOfTask))
                .Return()
                .OnException<ApiResponseException>(e => HandleMaintenanceExceptionAsync(e, funcOfTask, message), e => e.ErrorCode == (int)ErrorCode.GameShutdown)
                .Return()
                .OnException<ApiResponseException>(e => HandleMultipleSessionsAsync(e, funcOfTask), e => e.ErrorCode == (int)ErrorCode.MultipleSession)
                .Return()
                .OnException<ApiResponseException>(e => HandleReconnectRequiredAsync(e), e => e.ErrorCode == (int)ErrorCode.ReconnectRequired)
                .Return()
                .OnException<ApiResponseException>(e => HandleApiResponseExceptionAsync(e, funcOfTask, message),
                    e => (processingCodes.Length == 0) || Array.Exists(processingCodes, code => code == e.ErrorCode))
                .Return()
                .OnException<AppException>(e => HandleAppExceptionAsync(errorCode, e, funcOfTask))
                .Return();

            return this;
        }

        /// <summary>
        /// This has the same rule order as ExecuteIfRecoverableException, but with no callback.
        /// BadResponseException, the processingCodes branch and AppException show an error popup,
        /// while the session-closing branches use the overloads without a callback.
        /// </summary>
        public INetworkExecutionStrategyBuilder ShowErrorPopupIfRecoverableException(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, string message = null, params int[] processingCodes)
        {
            _builder.OnException<BadResponseException>(e => _errorHandler.HandleWithErrorPopupAsync(new ReportableError(errorCode, message, e), viewContext, cancellationToken))
                .Return()
                .OnException<WrongSignatureException>(e => HandleSignatureClientValidationExceptionAsync(e, message))
                .Return()
                .OnException<ApiResponseException>(e => HandleHaxExceptionAsync(e, message), e => e.ErrorCode == (int) ErrorCode.Hax)
                .Return()
                .OnException<ApiResponseException>(e => HandleWafExceptionAsync(e, message), e => e.ErrorCode == (int)ErrorCode.Unknown)
                .Return()
                .OnException<WafHttpResponseException>(e => HandleWafResponseExceptionAsync(e, null, message))
                .Return()
                .OnException<ApiResponseException>(e => HandleMaintenanceExceptionAsync(e, message), e => e.ErrorCode == (int)ErrorCode.GameShutdown)
                .Return()
                .OnException<ApiResponseException>(e => HandleMultipleSessionsAsync(e), e => e.ErrorCode == (int)ErrorCode.MultipleSession)
                .Return()
                .OnException<ApiResponseException>(e => HandleReconnectRequiredAsync(e, viewContext, cancellationToken), e => e.ErrorCode == (int)ErrorCode.ReconnectRequired)
                .Return()
                .OnException<ApiResponseException>(e => _errorHandler.HandleWithErrorPopupAsync(ConvertErrorCodeAndCreateReportableError(e, message, (int)e.ErrorCode), viewContext, cancellationToken),
                    e => (processingCodes.Length == 0) || Array.Exists(processingCodes, code => code == e.ErrorCode))
                .Return()
                .OnException<AppException>(e => _errorHandler.HandleWithErrorPopupAsync(new ReportableError(errorCode, message, e), viewContext, cancellationToken))
                .Return();

            return this;
        }

        /// <summary>
        /// Only BadResponseException, the processingCodes branch and the final AppException rule
        /// use Retry. The branches that close the session, which are signature, Hax, WAF,
        /// maintenance, multiple sessions and reconnect, use Return.
        /// </summary>
        public INetworkExecutionStrategyBuilder ShowErrorPopupAndRetryIfRecoverableException(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, params int[] processingCodes)
        {
            _builder.OnException<BadResponseException>(e => _errorHandler.HandleWithErrorPopupAsync(new ReportableError(errorCode, "", e), viewContext, cancellationToken))
                .Retry()
                .OnException<WrongSignatureException>(e => HandleSignatureClientValidationExceptionAsync(e))
                .Return()
                .OnException<ApiResponseException>(e => HandleHaxExceptionAsync(e), e => e.ErrorCode == (int) ErrorCode.Hax)
                .Return()
                .OnException<ApiResponseException>(e => HandleWafExceptionAsync(e), e => e.ErrorCode == (int)ErrorCode.Unknown)
                .Return()
                .OnException<WafHttpResponseException>(e => HandleWafResponseExceptionAsync(e, null))
                .Return()
                .OnException<ApiResponseException>(e => HandleMaintenanceExceptionAsync(e), e => e.ErrorCode == (int)ErrorCode.GameShutdown)
                .Return()
                .OnException<ApiResponseException>(e => HandleMultipleSessionsAsync(e), e => e.ErrorCode == (int)ErrorCode.MultipleSession)
                .Return()
                .OnException<ApiResponseException>(e => HandleReconnectRequiredAsync(e, viewContext, cancellationToken), e => e.ErrorCode == (int)ErrorCode.ReconnectRequired)
                .Return()
                .OnException<ApiResponseException>(e => _errorHandler.HandleWithErrorPopupAsync(ConvertErrorCodeAndCreateReportableError(e, null, (int)e.ErrorCode), viewContext, cancellationToken),
                    e => (processingCodes.Length == 0) || Array.Exists(processingCodes, code => code == e.ErrorCode))
                .Retry()
                .OnException<AppException>(e => _errorHandler.HandleWithErrorPopupAsync(new ReportableError(errorCode, "", e), viewContext, cancellationToken))
                .Retry();

            return this;
        }

        /// <summary>
        /// Only NoAuth and UserChanged are matched. Any other social error type is left to
        /// later rules.
        /// </summary>
        public INetworkExecutionStrategyBuilder CancelIfSocialNetworkAuthException()
        {
            // Neither handler reports an error; each only raises CloseSession. NoAuth produces a
            // logout with NoAuthorization, and UserChanged produces a social re-login with
            // WrongSocialAccount.
            _builder.OnException<SocialNetworkException>(HandleNoAuthSocialNetworkExceptionAsync, e => e.ErrorType == SocialErrorType.NoAuth)
                .Return()
                .OnException<SocialNetworkException>(HandleUserChangedSocialNetworkExceptionAsync, e => e.ErrorType == SocialErrorType.UserChanged)
                .Return();

            return this;
        }

        /// <summary>
        /// A NoResponseException is ignored with no handler. The session-closing rules match those
        /// of the popup variants, but BadResponseException has no rule of its own and no
        /// processingCodes rule exists.
        /// </summary>
        public INetworkExecutionStrategyBuilder ForSilentRequest(int errorCode = ErrorCode.Unknown, string message = null)
        {
            _builder.OnException<NoResponseException>()
                .Return()
                .OnException<WrongSignatureException>(e => HandleSignatureClientValidationExceptionAsync(e))
                .Return()
                .OnException<ApiResponseException>(e => HandleHaxExceptionAsync(e, message), e => e.ErrorCode == (int) ErrorCode.Hax)
                .Return()
                .OnException<ApiResponseException>(e => HandleWafExceptionAsync(e, message), e => e.ErrorCode == (int)ErrorCode.Unknown)
                .Return()
                .OnException<WafHttpResponseException>(e => HandleWafResponseExceptionAsync(e, null, message))
                .Return()
                .OnException<ApiResponseException>(e => HandleMaintenanceExceptionAsync(e, message), e => e.ErrorCode == (int)ErrorCode.GameShutdown)
                .Return()
                .OnException<ApiResponseException>(e => HandleMultipleSessionsAsync(e), e => e.ErrorCode == (int)ErrorCode.MultipleSession)
                .Return()
                .OnException<ApiResponseException>(e => HandleReconnectRequiredAsync(e), e => e.ErrorCode == (int)ErrorCode.ReconnectRequired)
                .Return()
                .OnException<AppException>(e => HandleExceptionAsync(errorCode, e, s => TaskUtils.CompletedTask))
                .Return();

            return this;
        }

        /// <summary>
        /// Unlike the other recoverable sets, this has no Hax or MultipleSession rule.
        /// WrongSignatureException is only reported with the WrongSignature code, without raising
        /// CloseSession.
        /// </summary>
        public INetworkExecutionStrategyBuilder IgnoreIfRecoverableException(int errorCode, string message = null)
        {
            _builder.OnException<NoResponseException>()
                .Return()
                .OnException<BadResponseException>(e => HandleExceptionAsync(errorCode, e, _ => TaskUtils.CompletedTask))
                .Return()
                .OnException<WrongSignatureException>(e => HandleExceptionAsync((int)ErrorCode.WrongSignature, e, _ => TaskUtils.CompletedTask))
                .Return()
                .OnException<ApiResponseException>(e => HandleWafExceptionAsync(e, message), e => e.ErrorCode == (int)ErrorCode.Unknown)
                .Return()
                .OnException<WafHttpResponseException>(e => HandleWafResponseExceptionAsync(e, null, message))
                .Return()
                .OnException<ApiResponseException>(e => HandleMaintenanceExceptionAsync(e, message), e => e.ErrorCode == (int)ErrorCode.GameShutdown)
                .Return()
                .OnException<ApiResponseException>(e => HandleReconnectRequiredAsync(e), e => e.ErrorCode == (int)ErrorCode.ReconnectRequired)
                .Return()
                .OnException<ApiResponseException>(e => HandleApiResponseExceptionAsync(e, _ => TaskUtils.CompletedTask, message))
                .Return()
                .OnException<AppException>(e => HandleExceptionAsync(errorCode, e, _ => TaskUtils.CompletedTask))
                .Return();

            return this;
        }

        /// <summary>
        /// This returns the strategy for the rules added so far, by delegating to the shared
        /// builder.
        /// </summary>
        public IExecutionStrategy Build()
        {
            return _builder.Build();
        }

        /// <summary>
        /// This is the typed version of Build. It passes TResult through so that result values
        /// given to IgnoreIf can be returned.
        /// </summary>
        public IExecutionStrategy<TResult> Build<TResult>()
        {
            return _builder.Build<TResult>();
        }

        /// <summary>
        /// This runs the caller's callback as is, with no report. It backs ExecuteIf,
        /// ExecuteAndRetryIf, ExecuteAndContinueIf and ExecuteAndIgnoreIf.
        /// </summary>
        private Task HandleExceptionAsync<TException>(TException e, Func<TException, Task> funcOfTask) where TException : Exception
        {
            return funcOfTask(e);
        }

        /// <summary>
        /// The report is made synchronously before the callback starts. If the callback throws, the
        /// report has already been recorded.
        /// </summary>
        private Task HandleExceptionAsync<TException>(int errorCode, TException e, Func<TException, Task> funcOfTask, string message = null) where TException : Exception
        {
            _errorHandler.Handle(new ReportableError(errorCode, message, e));
            return funcOfTask(e);
        }
        
        /// <summary>
        /// This awaits the popup and opens support only if the operation completed and its result
        /// is Support. Any other action, or a popup that did not complete, ends here.
        /// </summary>
        private async Task HandleNoResponseExceptionTryAgainAsync(NoResponseException e, IViewContext viewContext, CancellationToken cancellationToken)
        {
            var operationResult = await _showPopupCommand.CreateAndShowPopupAsync<IConnectionLostPopup, BehaviorAfterConnectionLostAction>(viewContext, cancellationToken, p => p.WithConfiguration(true).WithTryAgain(), ShowingBehaviors.DefaultNoTapOutside);

            if (operationResult.IsCompleted && operationResult.Result == BehaviorAfterConnectionLostAction.Support)
            {
                // The fixed value 2900 is passed to the support page command along with the
                // current view context and token.
                await _openSupportPageCommand.ExecuteAsync(2900, viewContext, cancellationToken);
            }
        }

        /// <summary>
        /// This returns the popup task directly, so the rule waits for the popup but ignores which
        /// action was chosen.
        /// </summary>
        private Task HandleNoResponseExceptionContinueAsync(NoResponseException e, IViewContext viewContext, CancellationToken cancellationToken)
        {
            return _showPopupCommand.CreateAndShowPopupAsync<IConnectionLostPopup, BehaviorAfterConnectionLostAction>(viewContext, cancellationToken, p => p.WithConfiguration(true).WithContinue(), ShowingBehaviors.DefaultNoTapOutside);
        }

        /// <summary>
        /// The code is always the caller's errorCode, not a converted API code, because
        /// BadResponseException goes through no converter here.
        /// </summary>
        private Task HandleBadResponseExceptionAsync(int errorCode, BadResponseException e, Func<AppException, Task> funcOfTask, string message = null)
        {
            _errorHandler.Handle(new ReportableError(errorCode, message, e));
            return funcOfTask(e);
        }

        private Task HandleWafExceptionAsync(ApiResponseException e, string message = null, Func<AppException, Task> funcOfTask = null)
        {
            return HandleWafExceptionAsync(message + DataObfuscationPolicy.ObfuscateJson(e.Response), WafUtils.GetWafErrorMessage(e.Response), e, funcOfTask);
        }
        
        /// <summary>
        /// The error is always reported with WafMaintenance, whatever code the exception carried.
        /// Then the optional callback is awaited. Last, CloseSession is raised as a reconnect that
        /// carries the WAF message.
        /// </summary>
        private async Task HandleWafExceptionAsync(string message, string wafErrorMessage, ApiResponseException e, Func<AppException, Task> funcOfTask = null)
        {
            _errorHandler.Handle(CreateReportableError((int) ErrorCode.WafMaintenance, message, e));
            // A null callback is allowed and skipped. The popup and silent variants pass null, so
            // they go straight to closing the session.
            if (funcOfTask != null)
                await funcOfTask(e);
            var reason = new Session.Reason(CloseSessionReason.Reconnect, "Waf maintenance", LoginData.Irrelevant, wafErrorMessage);
            _eventAggregator.CloseSession.Raise(reason.WithErrorCode((int) ErrorCode.WafMaintenance));
        }

        /// <summary>
        /// Hax closes the session with the Relogin reason and the fixed security text. The code
        /// attached to the reason is the converted API code.
        /// </summary>
        private Task HandleHaxExceptionAsync(ApiResponseException e, string message = null)
        {
            return HandleExceptionWithCloseSessionAsync(e, CloseSessionReason.Relogin, HaxExceptionCloseSessionMessage, message);
        }

        private Task HandleHaxExceptionAsync(ApiResponseException e, Func<AppException, Task> funcOfTask, string message = null)
        {
            return HandleExceptionWithCloseSessionAsync(e, funcOfTask, CloseSessionReason.Relogin, HaxExceptionCloseSessionMessage, message);
        }

        /// <summary>
        /// Maintenance also uses Relogin, and it differs from Hax only in the reason text.
        /// </summary>
        private Task HandleMaintenanceExceptionAsync(ApiResponseException e, string message = null)
        {
            return HandleExceptionWithCloseSessionAsync(e, CloseSessionReason.Relogin, MaintenanceExceptionCloseSessionMessage, message);
        }

        private Task HandleMaintenanceExceptionAsync(ApiResponseException e, Func<AppException, Task> funcOfTask, string message = null)
        {
            return HandleExceptionWithCloseSessionAsync(e, funcOfTask, CloseSessionReason.Relogin, MaintenanceExceptionCloseSessionMessage, message);
        }

        /// <summary>
        /// This reports and then raises CloseSession, both with the same converted code, so the
        /// report and the event agree. The work is synchronous, so an already completed task is
        /// returned.
        /// </summary>
        private Task HandleExceptionWithCloseSessionAsync(ApiResponseException e, CloseSessionReason reasonType, string reasonMessage, string errorMessage = null)
        {
            var errorCode = ConvertErrorCode(e);
            _errorHandler.Handle(CreateReportableError(errorCode, errorMessage, e));
            _eventAggregator.CloseSession.Raise(new Session.Reason(reasonType, reasonMessage, LoginData.Irrelevant).WithErrorCode(errorCode));
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// The callback is awaited before CloseSession is raised, so caller work finishes before
        /// the session-close event goes out.
        /// </summary>
        private async Task HandleExceptionWithCloseSessionAsync(ApiResponseException e, Func<AppException, Task> funcOfTask, CloseSessionReason reasonType, string reasonMessage, string errorMessage = null)
        {
            var errorCode = ConvertErrorCode(e);
            var reportableError = CreateReportableError(errorCode, errorMessage, e);
            await HandleAppExceptionAsync(e, funcOfTask, reportableError);

            _eventAggregator.CloseSession.Raise(new Session.Reason(reasonType, reasonMessage, LoginData.Irrelevant).WithErrorCode(errorCode));
        }

        /// <summary>
        /// This reports with WrongSignature and requests logout with the signature text. No code
        /// conversion takes place.
        /// </summary>
        private Task HandleSignatureClientValidationExceptionAsync(AppException e, string message = null)
        {
            _errorHandler.Handle(new ReportableError((int) ErrorCode.WrongSignature, message, e));
            _eventAggregator.CloseSession.Raise(Session.Reason.LogoutRequested(SignatureExceptionCloseSessionMessage).WithErrorCode((int) ErrorCode.WrongSignature));
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// This reports WrongSignature through HandleAppExceptionAsync and awaits the callback
        /// there, then raises the logout.
        /// </summary>
        private async Task HandleSignatureClientValidationExceptionAsync(AppException e, Func<AppException, Task> funcOfTask, string message = null)
        {
            await HandleAppExceptionAsync((int) ErrorCode.WrongSignature, e, funcOfTask, message);
            _eventAggregator.CloseSession.Raise(Session.Reason.LogoutRequested(SignatureExceptionCloseSessionMessage).WithErrorCode((int) ErrorCode.WrongSignature));
        }

        /// <summary>
        /// This makes no error report. The callback is awaited first, and then the
        /// multiple-sessions handler is notified.
        /// </summary>
        private async Task HandleMultipleSessionsAsync(ApiResponseException e, Func<AppException, Task> funcOfTask)
        {
            await funcOfTask(e);
            _multipleSessionsHandler.Handle();
        }

        /// <summary>
        /// ExecuteAsync is called while the arguments are evaluated, so the popup starts before the
        /// error is reported. That task is then awaited as the callback's result. This reason has
        /// no error code attached, unlike the overload below.
        /// </summary>
        private async Task HandleReconnectRequiredAsync(ApiResponseException e, IViewContext viewContext, CancellationToken cancellationToken)
        {
            await HandleReconnectRequiredApiResponseExceptionAsync(e, _showReconnectRequiredPopupCommand.ExecuteAsync(viewContext, cancellationToken));
            _eventAggregator.CloseSession.Raise(Session.Reason.ReconnectRequested(ReconnectRequiredExceptionMessage));
        }

        /// <summary>
        /// This is used where no popup is wanted. A completed task stands in for the handler, and
        /// the reason carries the ReconnectRequired code.
        /// </summary>
        private async Task HandleReconnectRequiredAsync(ApiResponseException e)
        {
            await HandleReconnectRequiredApiResponseExceptionAsync(e, TaskUtils.CompletedTask);
            _eventAggregator.CloseSession.Raise(Session.Reason.ReconnectRequested(ReconnectRequiredExceptionMessage).WithErrorCode((int) ErrorCode.ReconnectRequired));
        }

        /// <summary>
        /// The given task is wrapped in a callback that ignores its argument, so
        /// HandleAppExceptionAsync reports first and then returns that task for the caller to
        /// await.
        /// </summary>
        private Task HandleReconnectRequiredApiResponseExceptionAsync(ApiResponseException e, Task handler)
        {
            var reportableError = CreateReportableError(ConvertErrorCode(e), ReconnectRequiredExceptionMessage, e);
            return HandleAppExceptionAsync(e, _ => handler, reportableError);
        }

        /// <summary>
        /// This overload has no callback and no report. It only notifies the multiple-sessions
        /// handler.
        /// </summary>
        private Task HandleMultipleSessionsAsync(ApiResponseException e)
        {
            _multipleSessionsHandler.Handle();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The error code is converted and the Uri is attached before reporting, and then the
        /// callback runs.
        /// </summary>
        private Task HandleApiResponseExceptionAsync(ApiResponseException e, Func<AppException, Task> funcOfTask, string message = null)
        {
            var reportableError = ConvertErrorCodeAndCreateReportableError(e, message, (int)e.ErrorCode);
            return HandleAppExceptionAsync(e, funcOfTask, reportableError);
        }

        /// <summary>
        /// This builds a plain ReportableError with no Uri or error context from the code and
        /// message given.
        /// </summary>
        private Task HandleAppExceptionAsync(int errorCode, AppException e, Func<AppException, Task> funcOfTask, string message = null)
        {
            return HandleAppExceptionAsync(e, funcOfTask, new ReportableError(errorCode, message, e));
        }

        /// <summary>
        /// Every callback-based path converges here, and the report always comes before the
        /// callback.
        /// </summary>
        private Task HandleAppExceptionAsync(AppException e, Func<AppException, Task> funcOfTask, ReportableError reportableError)
        {
            _errorHandler.Handle(reportableError);
            return funcOfTask(e);
        }

        /// <summary>
        /// The WAF message shown to the user is built from the exception's SupportId rather than
        /// from a response body, and the call then shares the WAF flow above.
        /// </summary>
        private Task HandleWafResponseExceptionAsync(WafHttpResponseException e, Func<AppException, Task> funcOfTask, string message = null)
        {
            return HandleWafExceptionAsync(message, WafUtils.GetWafErrorMessageWithSupportId(e.SupportId), e, funcOfTask);
        }

        private Task HandleNoAuthSocialNetworkExceptionAsync(SocialNetworkException e)
        {
            _eventAggregator.CloseSession.Raise(Session.Reason.LogoutRequested("Unauthorized user").WithErrorCode((int)ErrorCode.NoAuthorization));
            return TaskUtils.CompletedTask;
        }

        private Task HandleUserChangedSocialNetworkExceptionAsync(SocialNetworkException arg)
        {
            _eventAggregator.CloseSession.Raise(Session.Reason.SocialLoginRequested("User changed social network", LoginData.Irrelevant).WithErrorCode((int) ErrorCode.WrongSocialAccount));
            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// This uses the exception's own numeric code and description as inputs to the converter
        /// search.
        /// </summary>
        private int ConvertErrorCode(ApiResponseException exception)
        {
            return ConvertErrorCode((int)exception.ErrorCode, exception.ErrorDescription);
        }

        /// <summary>
        /// For example, if no converter accepts code 42, 42 is returned unchanged. If one does, its
        /// Convert result for the description replaces 42 entirely.
        /// </summary>
        private int ConvertErrorCode(int errorCode, string errorDescription)
        {
            var errorConverter = _errorDescriptionToErrorCodeConverters.FirstOrDefault(converter => converter.CanConvert(errorCode));
            if (errorConverter == null)
            {
                return errorCode;
            }
            return errorConverter.Convert(errorDescription);
        }

        /// <summary>
        /// The errorCode parameter is converted here, not the exception's. A null message is
        /// interpolated as empty, so the text ends with "; ".
        /// </summary>
        private ReportableError ConvertErrorCodeAndCreateReportableError(ApiResponseException exception, string message, int errorCode)
        {
            var convertedErrorCode = ConvertErrorCode(errorCode, exception.ErrorDescription);

            var uri = DataObfuscationPolicy.ObfuscateUri(exception.Uri);
            return new ReportableError(convertedErrorCode, $"Uri:{uri}; {message}", exception)
            {
                ErrorContext = new ApiResponseErrorContext(uri, exception.ErrorDescription)
            };
        }

        /// <summary>
        /// This uses the code exactly as given, with no conversion. Callers that want conversion
        /// call ConvertErrorCode first.
        /// </summary>
        private static ReportableError CreateReportableError(int errorCode, string message, ApiResponseException exception)
        {
            var uri = DataObfuscationPolicy.ObfuscateUri(exception.Uri);
            return new ReportableError(errorCode, $"Uri:{uri}; {message}", exception)
            {
                ErrorContext = new ApiResponseErrorContext(uri, exception.ErrorDescription)
            };
        }
    }
}
