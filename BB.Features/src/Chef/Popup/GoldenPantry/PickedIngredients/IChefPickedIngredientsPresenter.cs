/*
 * Disposable presenter for the picked ingredients area, acting as a view presenter over a
 * ContainerNode. Adding, removing and count changes each take a PickedIngredientModel and are
 * awaitable. GetFlyingIngredientsData returns a transform and template string per entry. The
 * animations before flying, on checkout rollback and for fading out are all awaitable.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BB.Features.Chef.Domain.Models;
    using BB.Features.Chef.Popup.Common.Presenters;
    using Monosyne.Models;
    using Monosyne.Scene.V3;

    internal interface IChefPickedIngredientsPresenter : IChefViewPresenter<ContainerNode>, System.IDisposable
    {
        Task ChangeIngredientCountAsync(PickedIngredientModel pickedIngredient);

        Task AddIngredientAsync(PickedIngredientModel pickedIngredient);

        Task RemoveIngredientAsync(PickedIngredientModel pickedIngredient);

        IReadOnlyList<(TransformModel Transform, string Template)> GetFlyingIngredientsData();

        Task AnimateIngredientsBeforeFlyingAsync();

        Task AnimateIngredientsCheckoutRollbackAsync();

        Task HideFadeAsync();
    }
}
