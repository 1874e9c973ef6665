/*
 * Ingredient cell for confirming picks. It is a content view bound to a PickedIngredientViewModel,
 * usable as a scroll item, and positioned horizontally by SetPositionX.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    using BB.Assets;
    using BB.Features.Chef.Popup.GoldenPantry.Common;
    using BB.UI.ModelView;
    using Monosyne.MVC;

    internal interface IGoldenPantryConfirmPicksIngredientView : IContentView, IDataView<PickedIngredientViewModel>, IScrollItem
    {
        void SetPositionX(int positionX);

        void Show();

        void Hide();
    }
}
