/*
 * Presenter that binds a DishModel into a ContainerNode view and adds an economy-change animation
 * and an animation-mode switch. Unlike the component, its animation call takes only a cancellation
 * token and no amounts.
 */
namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.Chef.Domain.Models;
    using BB.Features.Chef.Popup.Common.Presenters;
    using Monosyne.Scene.V3;

    internal interface IChefMainMenuDishEconomyChangeRewardPresenter : IChefDataViewPresenter<DishModel>, IChefViewPresenter<ContainerNode>
    {
        Task AnimateEconomyChangeAsync(CancellationToken cancellationToken);
        void ToAnimationMode();
    }
}
