/*
 * Picked-ingredients presenter for the glass table, which also presents a ContainerNode view. It
 * exposes pairs of a TransformModel and a string for the ingredients that will fly, and it offers
 * awaitable animations, one before the flight and one for a checkout rollback.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Monosyne.Scene.V3;
    using Monosyne.Models;
    using BB.Features.Chef.Popup.Common.Presenters;

    internal interface IChefGlassTablePickedIngredientsPresenter : IChefPickedIngredientsPresenter, IChefViewPresenter<ContainerNode>
    {
        IReadOnlyList<(TransformModel, string)> GetFlyingIngredientsData();
        Task AnimateIngredientsBeforeFlyingAsync();
        Task AnimateIngredientsCheckoutRollbackAsync();
    }
}
