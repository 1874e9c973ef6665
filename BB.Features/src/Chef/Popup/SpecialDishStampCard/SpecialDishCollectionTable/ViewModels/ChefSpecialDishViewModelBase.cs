/*
 * Common cell data for every dish: its id, the dish's Order shown as its number, and whether it
 * sits first or last, which picks the cell's bound state.
 */
using BB.Features.Infra;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels
{
    internal abstract class ChefSpecialDishViewModelBase : ViewModelBase
    {
        public readonly int OrderId;
        public readonly bool IsFirstItem;
        public readonly bool IsLastItem;
        
        protected ChefSpecialDishViewModelBase(int id, int orderId, bool isFirstItem, bool isLastItem)
        {
            Id = id;
            OrderId = orderId;
            IsFirstItem = isFirstItem;
            IsLastItem = isLastItem;
        }
        
    }
}
