/*
 * Requests subscription product details for a list of product ids from the server through the
 * request conveyor, using the current session id for authentication.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using ApiCommunication.API.Infra.Communicators;

namespace BB.Features.Payments.Cash.Subscriptions.Communication
{
    public  class PaymentsSubscriptionApi : IPaymentsSubscriptionApi
    {
        /// <summary>
        /// One static address shared by all instances of this class.
        /// </summary>
        private static readonly RpcAddress GetSubscriptionProductsDetails = new RpcAddress(new ServerCommunicator(), "payments/getSubscriptionProductsDetails");
        private readonly IRequestConveyor _conveyor;
        private readonly ServerSession _serverSession;

        public PaymentsSubscriptionApi(ServerSession serverSession, IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
        }

        public System.Threading.Tasks.Task<SubscriptionProductsInfoResponse> GetSubscriptionProductsInfoAsync(
            string[] productIds)
        {
            var requestParams = new RequestExecutionParams(false);

            // The factory reads SessionId when the conveyor invokes it, not when this method is
            // called, so the request carries whatever session id is current at that moment.
            System.Func<SubscriptionProductsDetailsRequestDto> argsFactory =
                () => new SubscriptionProductsDetailsRequestDto {sid = _serverSession.SessionId, products = productIds};

            var task = _conveyor.MakeRequestAsync<SubscriptionProductsInfoResponse>(GetSubscriptionProductsDetails,
                argsFactory, requestParams);

            return task;
        }
    }
}
