/*
 * Handles ApiCall actions by sending the action's JSON parameters, with the session id added, to
 * its endpoint through the request conveyor, then reporting the result to the feature context. The
 * non-generic class fixes the response type to ApiCallDefaultResponse. PreventParallelHandling is
 * on, so a second API call for the same feature is ignored while one is in flight. Subclasses can
 * keep the context open by overriding CloseContextAfterHandlingCompleted, or change popup handling
 * through GetExecutionStrategy.
 */
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Controllers;
using BB.Execution;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Actions.Model;
using Core;
using Core.Http;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using XLog;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class ApiCallActionHandler : ApiCallActionHandler<ApiCallDefaultResponse>
    {
        public ApiCallActionHandler(IRequestConveyor conveyor, ServerSession serverSession,
                                    Func<INetworkExecutionStrategyBuilder> networkExecutionFactory) : base(conveyor, serverSession, networkExecutionFactory)
        {
        }
    }

    public class ApiCallActionHandler<TResponse> : ActionHandlerBase<ApiCallAction>
        where TResponse : class
	{
		private readonly IRequestConveyor _conveyor;
		private readonly ServerSession _serverSession;

		protected readonly Func<INetworkExecutionStrategyBuilder> NetworkExecutionFactory;
		
		protected virtual bool CloseContextAfterHandlingCompleted { get; } = true;
		
		public ApiCallActionHandler(IRequestConveyor conveyor, ServerSession serverSession, Func<INetworkExecutionStrategyBuilder> networkExecutionFactory) : base(ActionType.ApiCall)
		{
			_conveyor = conveyor;
			_serverSession = serverSession;
			NetworkExecutionFactory = networkExecutionFactory;
		}

        protected override bool PreventParallelHandling => true;

        protected override async Task OnHandleActionAsync(ApiCallAction action, IFeatureContext context)
		{
			context.OnActionHandlingStarting(action);

            // The body is built only when this delegate is invoked, so SessionId is read at that
            // moment. A "sid" key already present in MethodParams is overwritten.
            Func<object> getRequestObjectSpecificJsonNode = () =>
            {
                var params_jsonObjectNode = JsonConvert.DeserializeObject<Dictionary<string, object>>(action.MethodParams);
                params_jsonObjectNode["sid"] = _serverSession.SessionId;
                return params_jsonObjectNode;
            };
            var rpcAddress = new RpcAddress(new ServerCommunicator(), action.EndPoint);
            // The child view context, which the error popups use, is disposed once the result has
            // been reported.
            using (var viewContext = context.ViewContext.CreateChild())
            {
                var result = await GetExecutionStrategy(viewContext, context.StopToken, context.Controller)
                    .ExecuteAsync(() => _conveyor.MakeRequestAsync<TResponse>(rpcAddress, getRequestObjectSpecificJsonNode, new RequestExecutionParams(true)),
                        context.StopToken);
                context.OnActionResult(action, result);
            }

            if (CloseContextAfterHandlingCompleted)
            {
                context.Continue();
            }
        }
        
        /// <summary>
        /// On no internet this chain uses the plain connection-lost popup step, not the retrying
        /// variant chosen by InstantRewardActionHandler.
        /// </summary>
        protected virtual IExecutionStrategy<TResponse>  GetExecutionStrategy(IViewContext viewContext, System.Threading.CancellationToken cancellationToken, ControllerBase controllerBase)
        {
            return NetworkExecutionFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                .ShowErrorPopupIfRecoverableException(Errors.FeaturedSystemClientActionError, viewContext, cancellationToken)
                .Build<TResponse>();
        }
    }
}
