/*
 * Contract for the glass table of picked ingredients. It raises click and scroll events and adds,
 * recounts and removes ingredient views asynchronously. It also supplies transform and path data
 * for ingredients that fly off, and runs animations before flying, on checkout rollback and when
 * fading out.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using Monosyne.Models;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable
{
    internal interface IChefGlassTableComponent : IDisposable
    {
        event Action<PickedIngredientModel> IngredientClicked;
        event Action ScrollStarted;
        event Action ScrollFinished;

        void InitializeTemplate(string ingredientTemplatePath);
        /// <summary>
        /// Uses the Try pattern: a false result means no view was found at the given index.
        /// </summary>
        bool TryGetIngredientView(Index index, out ChefGlassTablePickedIngredientView view);
        Task ChangeIngredientCountAsync(PickedIngredientModel pickedIngredient);
        Task AddIngredientAsync(PickedIngredientModel pickedIngredient, string path);
        Task RemoveIngredientAsync(PickedIngredientModel pickedIngredient);
        void BlockTableEvents(bool value);

        /// <summary>
        /// Each tuple pairs an ingredient's transform with its asset path.
        /// </summary>
        IReadOnlyList<(TransformModel transform, string path)> GetFlyingIngredientsData();
        Task AnimateIngredientsBeforeFlyingAsync();
        Task AnimateIngredientsCheckoutRollbackAsync();
        Task HideFadeAsync();
    }
}
