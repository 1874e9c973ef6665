/*
 * Cell data for an upcoming dish: only its id, order and first/last position flags, with no name
 * or images.
 */
namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels
{
    internal class ChefFutureSpecialDishViewModel : ChefSpecialDishViewModelBase
    {
        public ChefFutureSpecialDishViewModel(int id, int order, bool isFirstItem, bool isLastItem) 
            : base(id, order, isFirstItem, isLastItem)
        {
        }
    }
}
