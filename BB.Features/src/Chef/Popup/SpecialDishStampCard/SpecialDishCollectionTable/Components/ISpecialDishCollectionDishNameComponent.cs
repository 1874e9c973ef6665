/*
 * Shows a dish name on the collection table, or hides it.
 */
namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Components
{
    internal interface ISpecialDishCollectionDishNameComponent
    {
        void Show(string name);

        void Hide();
    }
}
