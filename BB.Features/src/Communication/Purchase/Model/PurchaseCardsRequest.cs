/*
 * Body of the card purchase RPC. PurchaseApi.PurchaseCardsAsync fills it, and sid comes from the
 * authenticated base.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Purchase.Model
{
    
    public class PurchaseCardsRequest : AuthenticatedRequestBase
    {
        public int room_id;
        public int card_amount;
        public int shadow_card_id;
        public int sfs_id;
        public int city_id;
        public int card_cost;
        public int inventory_round_id;
        public int[] event_ids;
        public string gameId;
    }
}
