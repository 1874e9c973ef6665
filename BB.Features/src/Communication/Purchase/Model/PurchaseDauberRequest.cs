/*
 * Dauber purchase request, carrying the dauber id and sid.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Purchase.Model
{
    public class PurchaseDauberRequest : AuthenticatedRequestBase
    {
        public int dauber_id;
    }
}
