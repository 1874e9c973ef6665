/*
 * Declares a disposable DishModel data-view presenter with a promo animation call and switches
 * between animation and static modes.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Presenters;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    internal interface IChefMainMenuDishPromoPresenter 
        : IChefDataViewPresenter<DishModel>, IDisposable
    {
        void AnimatePromo();
        void ToAnimationMode();
        void ToStaticMode();
    }
}
