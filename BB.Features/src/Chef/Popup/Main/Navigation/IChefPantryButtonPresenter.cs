/*
 * Extends the navigation button presenter with an icon refresh and an awaitable run of animations.
 */
using BB.Features.Chef.Popup.Main.Common;
using BB.Features.Chef.Popup.Common.Presenters;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal interface IChefPantryButtonPresenter : IChefNavigationButtonPresenter
    {
        void ActualizeIcons();
        System.Threading.Tasks.Task RunAnimationsAsync();
    }
}
