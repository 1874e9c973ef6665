/*
 * Handles a submit form action by sending one request to the action's endpoint through the request
 * conveyor, wrapped in a network execution strategy that shows connection-lost and
 * recoverable-error popups in a child view context. The request parameters are merged from the
 * action's hidden JSON parameters, the form's current values and fixed session and identity keys.
 * When the request completes with a successful response, a further feature named by the action may
 * be fetched and injected into the context. The outcome is passed to OnActionResult before the
 * child view context is disposed, and Continue is called afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Controllers;
using BB.Execution;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;
using Newtonsoft.Json;

namespace BB.Features.FeaturedSystem.Modules.SubmitForm.Actions
{
    public class SubmitFormActionHandler : ActionHandlerBase<SubmitFormAction>
    {
        private const int CreateSubmitFormActionFailureErrorCode = 15856;
        private const int MakeRequestFailureErrorCode = 15801;

        private readonly IRequestConveyor _conveyor;
        private readonly ServerSession _serverSession;
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IErrorHandler _errorHandler;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionFactory;

        public SubmitFormActionHandler(
            IRequestConveyor conveyor, 
            ServerSession serverSession, 
            IFeaturesFetcher featuresFetcher, 
            IErrorHandler errorHandler, 
            Func<INetworkExecutionStrategyBuilder> networkExecutionFactory) : base(ActionType.SubmitForm)
        {
            _conveyor = conveyor;
            _serverSession = serverSession;
            _featuresFetcher = featuresFetcher;
            _errorHandler = errorHandler;
            _networkExecutionFactory = networkExecutionFactory;
        }

        protected override bool PreventParallelHandling => true;

        protected override async Task OnHandleActionAsync(SubmitFormAction action, IFeatureContext context)
        {
            context.OnActionHandlingStarting(action);
            var rpc = new RpcAddress(new ServerCommunicator(), action.EndPoint);
            // The child view context hosts any popups shown by the execution strategy and is
            // disposed once the result has been reported.
            using (var viewContext = context.ViewContext.CreateChild())
            {
                var submitFormExecutionResult = await GetExecutionStrategy(viewContext, context.StopToken)
                    .ExecuteAsync(() => _conveyor.MakeRequestSafeAsync<SubmitFormResponse>(rpc, () =>
                        {
                            // Keys are written in a fixed order and later writes win: hidden JSON
                            // parameters first, then form values, then sid, featureId and
                            // componentId. For example, hidden {"city":"A"} plus a form field
                            // city="B" sends city="B", and a hidden or form key named sid is
                            // replaced by the session id.
                            var methodParameters = new Dictionary<string, object>();

                            if (!string.IsNullOrWhiteSpace(action.MethodHiddenParameters))
                            {
                                var methodParametersJson =
                                    JsonConvert.DeserializeObject<Dictionary<string, object>>(
                                        action.MethodHiddenParameters);
                                methodParametersJson.ForEach(p => methodParameters[p.Key] = p.Value);
                            }
                            
                            action.SubmitFormModel.Parameters.ForEach(p => methodParameters[p.Key] = p.Value);
                            
                            methodParameters["sid"] = _serverSession.SessionId;
                            // featureId is the id of the context's feature, not action.FeatureId,
                            // which names the feature to inject after success.
                            methodParameters["featureId"] = context.ContextModel.Id;
                            methodParameters["componentId"] = action.ComponentModel.ComponentId;

                            return methodParameters;
                        }, new RequestExecutionParams(true)),
                        context.StopToken
                    );

                // Injection needs both a completed execution and a response flagged successful; in
                // any other case the result is only reported.
                if (submitFormExecutionResult.IsCompleted && submitFormExecutionResult.Result.IsSuccessful)
                {
                    InjectAdditionalFeature(action.FeatureId, context);
                }
                
                context.OnActionResult(action, submitFormExecutionResult);
            }
            
            context.Continue();
        }
        
        private void InjectAdditionalFeature(ulong featureId, IFeatureContext context)
        {
            // 0 means the action names no feature to inject.
            if (featureId == 0)
            {
                return;
            }
             
            var injectingFeature = _featuresFetcher.Fetch(featureId);
            
            if (injectingFeature != null)
            {
                context.Inject(injectingFeature, true);
            } 
            else
            {
                // The domain message leaves out the uid and the clock delta that the full error
                // message adds.
                var message = $"Feature {featureId} for submit form action (feature Id){context.ContextModel.Id}";
                var errorMessage = $"{message}/(Uid){context.ContextModel.Uid} TimeDelta:{ServerTime.ClientToServerTimeDelta.TotalMilliseconds}";
                _errorHandler.Handle(new ReportableError(CreateSubmitFormActionFailureErrorCode, errorMessage) { DomainMessage = message });
            }   
        }
        
        private IExecutionStrategy<UniformResponse<SubmitFormResponse>> GetExecutionStrategy(IViewContext viewContext, CancellationToken cancellationToken) =>
            _networkExecutionFactory()
                    .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                    .ShowErrorPopupIfRecoverableException(MakeRequestFailureErrorCode, viewContext, cancellationToken)
                    .Build<UniformResponse<SubmitFormResponse>>();
    }
    
    public class SubmitFormResponse : IDataEnumerator<FeatureDto>
    {
        public FeatureDto[] features;

        /// <summary>
        /// A missing features array enumerates as empty rather than null.
        /// </summary>
        public IEnumerable<FeatureDto> Enumerate() => features ?? Enumerable.Empty<FeatureDto>();
    }
}
