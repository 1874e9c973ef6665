/*
 * Lists the player's promotions. HasActivePromo is true whenever the array is non-empty, and
 * ActivePromo is then its first entry, otherwise null.
 */
using BB.Slots.Common.Data;
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class PromotionItem
    {
        public PromotionType Type;
        public string Mode;
    }

    public class PromotionModel
    {
        public PromotionItem[] Promotions;

        public bool HasActivePromo => !Promotions.IsNullOrEmpty();

        public PromotionItem ActivePromo => HasActivePromo ? Promotions[0] : null;
    }
}
