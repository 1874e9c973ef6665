/*
 * Extends the DishPromoModel data-view presenter with parameterless Start and Stop calls, neither
 * of which returns a Task.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Presenters;

namespace BB.Features.Chef.Popup.Main.Dish.Description
{
    internal interface IChefDishDescriptionPromoPresenter : IChefDataViewPresenter<DishPromoModel>
    {
        void Start();

        void Stop();
    }
}
