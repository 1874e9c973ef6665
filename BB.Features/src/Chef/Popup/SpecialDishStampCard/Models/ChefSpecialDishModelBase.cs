/*
 * Shared base for the past, active and future dish entries. Order and WasCooked are writable
 * public fields, unlike the subclasses' readonly ones.
 */
using BB.Features.Chef.Common.Models;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Models
{
    internal abstract class ChefSpecialDishModelBase : ChefEntityBase<int>
    {
        public int Order;
        public bool WasCooked;

        protected ChefSpecialDishModelBase(int id, int order, bool wasCooked) : base(id)
        {
            Order = order;
            WasCooked = wasCooked;
        }
    }
}
