/*
 * Body of the bundle purchase RPC. It inherits sid, and card_discount is serialized as whatever
 * object the caller passes in.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Purchase.Model
{
    public class PurchaseBundleRequest : AuthenticatedRequestBase
    {
        public int bundle_id;
        public int room_id;
        public int sfs_id;
        public int card_cost;
        public int[] event_ids;
        public string gameId;
        public object card_discount;
    }
}
