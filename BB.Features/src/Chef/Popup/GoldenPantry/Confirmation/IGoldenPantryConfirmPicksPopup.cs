/*
 * Confirm-picks popup that extends the base confirmation popup. The ingredients table is
 * configured with template and shelf paths and filled from a table view model. One of three modes
 * marks whether all, some or none of the picks are used.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    using BB.Assets;
    using Monosyne;

    internal interface IGoldenPantryConfirmPicksPopup : IGoldenPantryConfirmationPopup, IContentViewWithResult<Unit>
    {
        void ConfigureIngredientsTable(string ingredientsTemplatePath, string shelfPath);

        void SetIngredients(GoldenPantryConfirmationTableViewModel shelves);

        void SetAllPicksUsedMode();

        void SetSomePicksUsedMode();

        void SetNonePicksUsedMode();

        void UpdateIngredients();
    }
}
