using System;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Common.Presenters;

namespace BB.Features.Chef.Popup.Main.Menu.Kitchen.Item
{
    /// <summary>
    /// Shows a kitchen menu dish's rewards and promo.
    /// </summary>
    internal interface IChefKitchenMenuDishViewPresenter : IChefDataViewPresenter<ChefMenuDishViewModel>, IDisposable
    {
    }
}
