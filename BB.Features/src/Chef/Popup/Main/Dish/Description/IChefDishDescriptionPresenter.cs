/*
 * Joins a ContainerNode presenter with the animator's synchronous hide and show. It adds an
 * awaitable show driven by a dish view model.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main.Dish;
using BB.Features.Chef.Popup.Common.Presenters;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish.Description
{
    internal interface IChefDishDescriptionPresenter : IChefPresenter<ContainerNode>, IChefDishDescriptionAnimator
    {
        Task ShowDescriptionAsync(ChefDishComponentViewModel viewModel);
    }
}
