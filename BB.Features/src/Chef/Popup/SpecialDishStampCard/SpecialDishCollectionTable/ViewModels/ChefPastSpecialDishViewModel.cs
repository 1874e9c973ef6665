/*
 * Cell data for a past dish: its name, whether it was cooked, and the medium-size dish and
 * signature image paths. ChefPastSpecialDishView loads those images and shows its checkmark from
 * the cooked flag.
 */
using BB.Features.Infra;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels
{
    internal class ChefPastSpecialDishViewModel : ChefSpecialDishViewModelBase
    {
        public readonly bool WasCooked;
        public readonly string DishImagePath;
        public readonly string SignatureImagePath;

        public ChefPastSpecialDishViewModel(int id, string name, int order, bool wasCooked, string dishImagePath,
            string signaturePath, bool isFirstItem, bool isLastItem) : base(id, order, isFirstItem, isLastItem)
        {
            WasCooked = wasCooked;
            DishImagePath = dishImagePath;
            SignatureImagePath = signaturePath;
            Name = name;
        }
    }
}
