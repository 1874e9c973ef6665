/*
 * Plain data for one custom dauber entry: its color, availability, active state, required level,
 * purchasability and price.
 */
namespace BB.Features.Inventory.CustomDaubers.Models
{
    public class CustomDauberViewModel : InventoryViewModelBase
    {
        public Monosyne.Color Color;

        public bool IsAvailable;

        public bool IsActive;

        public int LevelRequired;

        public bool CanBuy;

        public int Price;
    }
}
