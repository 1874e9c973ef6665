using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Presenters;

namespace BB.Features.Chef.Popup.Common.Menu.Item
{
    /// <summary>
    /// Shows a menu dish's promo banner and its promo rewards.
    /// </summary>
    internal interface IChefMenuDishPromoPresenter : IChefDataViewPresenter<DishModel>, IDisposable
    {
    }
}
