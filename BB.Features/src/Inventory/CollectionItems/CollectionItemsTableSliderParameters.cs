/*
 * Flags for the table slider: whether its buttons are enabled and its arrow shown.
 */
namespace BB.Features.Inventory.CollectionItems
{
    public class CollectionItemsTableSliderParameters
    {
        public bool AreButtonsEnabled;
        public bool IsArrowActive;
    }
}
