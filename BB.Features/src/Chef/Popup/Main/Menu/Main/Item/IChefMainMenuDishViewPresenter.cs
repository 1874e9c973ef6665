using System;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Common.Presenters;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    /// <summary>
    /// Shows a main menu dish's rewards and promo.
    /// </summary>
    internal interface IChefMainMenuDishViewPresenter : IChefDataViewPresenter<ChefMenuDishViewModel>, IDisposable
    {
    }
}
