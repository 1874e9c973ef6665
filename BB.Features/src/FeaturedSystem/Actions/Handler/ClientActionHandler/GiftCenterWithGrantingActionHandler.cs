/*
 * Handles GrantGiftAndOpenGiftCenter by asking the server to grant a gift described by the
 * action's JSON parameters, then opening the gift center inbox only if the grant succeeded. The
 * grant call runs through a network execution strategy that can show connection-lost or
 * recoverable-error popups in a child view context. Both the strategy and the call use the
 * controller's stop token.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Communication.User;
    using BB.Features.Communication.User.Model;
    using BB.Features.ErrorHandling;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.GiftCenter;
    using BB.Execution;
    using Newtonsoft.Json;

    public class GiftCenterWithGrantingActionHandler : IClientMethodHandler
    {
        private readonly Func<IOpenGiftCenterCommand> _openGiftCenterCommandFactory;
        private readonly IUserApi _userApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionFactory;

        public GiftCenterWithGrantingActionHandler(Func<IOpenGiftCenterCommand> openGiftCenterCommandFactory,
                                                   IUserApi userApi,
                                                   Func<INetworkExecutionStrategyBuilder> networkExecutionFactory)
        {
            _userApi = userApi;
            _openGiftCenterCommandFactory = openGiftCenterCommandFactory;
            _networkExecutionFactory = networkExecutionFactory;
        }

        public bool CanHandle(MethodType methodType)
        {
            return methodType == MethodType.GrantGiftAndOpenGiftCenter;
        }

        public async Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext context)
        {
            // The parameters are deserialized into a generic dictionary and forwarded to the
            // server as the gift context without being inspected here.
            var giftContext = JsonConvert.DeserializeObject<Dictionary<string, object>>(action.MethodData.ParamsJson);

            // The child view context hosts any popups raised by the execution strategy. It is
            // disposed when the using block ends, which is after the gift center has been opened.
            using (IViewContext viewContext = context.CreateChild())
            {
                var response = await GetExecutionStrategy(viewContext, controllerBase.StopToken)
                    .ExecuteAsync(() => CallGiftGrantingAsync(giftContext, action.ComponentModel.FeatureId,
                        action.ComponentModel.ComponentId), controllerBase.StopToken);

                // Both checks are needed: the strategy's result is only read when its execution
                // completed, and a completed call that reports success as false still skips
                // opening the gift center.
                if (response.IsCompleted && response.Result.success)
                {
                    await _openGiftCenterCommandFactory.Invoke().ExecuteAsync(controllerBase,
                                                                              GiftCenterOpeningParameters.Inbox);
                }
            }
        }

        private Task<GrantingGiftResponse> CallGiftGrantingAsync(Dictionary<string, object> giftContext, ulong featureId,
                                                                 ulong featureComponentId)
        {
            return _userApi.GrantGiftAsync(giftContext, featureId, featureComponentId);
        }

        /// <summary>
        /// Builds a new strategy from the factory on every call, with both popups bound to the
        /// given view context and cancellation token.
        /// </summary>
        private IExecutionStrategy<GrantingGiftResponse> GetExecutionStrategy(IViewContext viewContext,
                                                                              CancellationToken cancellationToken)
        {
            return _networkExecutionFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                .ShowErrorPopupIfRecoverableException(Errors.FeaturedSystemClientActionError, viewContext, cancellationToken)
                .Build<GrantingGiftResponse>();
        }
    }
}
