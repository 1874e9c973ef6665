using BB.Features.Chef.Popup.Main.Common;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    /// <summary>
    /// A navigation button of the main and kitchen pages (the garden button).
    /// </summary>
    internal interface IChefMainPageNavigationButtonPresenter : IChefNavigationButtonPresenter
    {
    }
}
