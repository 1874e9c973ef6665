/*
 * Entry for a dish whose turn has passed, holding its name alongside its id, order and cooked
 * flag.
 */
namespace BB.Features.Chef.Popup.SpecialDishStampCard.Models
{
    internal class ChefPastSpecialDishModel : ChefSpecialDishModelBase
    {
        public readonly string Name;
        public ChefPastSpecialDishModel(int id, bool wasCooked, int order, string name) : base(id, order, wasCooked)
        {
            Name = name;
        }
    }
}
