/*
 * Request body for the subscription details call, adding the requested product ids to the
 * authenticated base.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Payments.Cash.Subscriptions.Communication
{
    class SubscriptionProductsDetailsRequestDto : AuthenticatedRequestBase
    {
        public string[] products;
    }
}
