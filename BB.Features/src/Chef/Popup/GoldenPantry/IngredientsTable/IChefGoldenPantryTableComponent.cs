/*
 * Disposable golden pantry ingredients table. Templates come from InitializeTemplates and data
 * from SetData. The offset of the shelves can be set, events can be blocked, and ScrollToTopAsync
 * is awaitable with a page UI config.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.IngredientsTable
{
    using System;
    using System.Threading.Tasks;
    using Monosyne.MVC;
    using Index = Monosyne.MVC.Index;

    internal interface IChefGoldenPantryTableComponent : IDisposable
    {
        int IngredientsPerShelf { get; }

        void SetData(ChefGoldenPantryTableViewModel tableViewModel);

        void InitializeTemplates(string shelfTemplatePath, string ingredientTemplatePath);

        /// <summary>
        /// Index here is Monosyne.MVC.Index, because the file aliases it, not System.Index. The
        /// lookup follows the Try pattern and returns the view through an out parameter.
        /// </summary>
        bool TryGetIngredientView(Index shelfIndex, Index ingredientIndex, out ChefGoldenPantryIngredientView view);

        void BlockEvents(bool value);

        void SetShelvesOffset(int offset);

        Task ScrollToTopAsync(ChefGoldenPantryPageUiConfig config);
    }
}
