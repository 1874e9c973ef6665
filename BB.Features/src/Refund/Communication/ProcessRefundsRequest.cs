/*
 * Lowercase fields form the refund request body, sent with the session id of the authenticated
 * base.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Refund.Communication
{
    public class ProcessRefundsRequest : AuthenticatedRequestBase
    {
        public int ns;
        public int city_id;
        public int inventory_round_id;
    }
}
