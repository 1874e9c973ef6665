/*
 * Entry for an upcoming dish that carries only its id and order, and is never cooked.
 */
namespace BB.Features.Chef.Popup.SpecialDishStampCard.Models
{
    internal class ChefFutureSpecialDishModel : ChefSpecialDishModelBase
    {
        public ChefFutureSpecialDishModel(int id, int order) : base(id, order, false)
        {
        }
    }
}
