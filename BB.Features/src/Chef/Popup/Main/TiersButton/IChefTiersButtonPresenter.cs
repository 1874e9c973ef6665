/*
 * Joins the navigation button presenter with the tiers animator's pause and resume. It adds the
 * same order-based light swipe as the component and an awaitable tier unlock.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main.Common;
using BB.Features.Chef.Popup.Common.Presenters;

namespace BB.Features.Chef.Popup.Main.TiersButton
{
    internal interface IChefTiersButtonPresenter
        : IChefNavigationButtonPresenter, IChefTiersButtonAnimator
    {
        Task AnimateLightSwipeAsync(int order);
        Task UnlockTierIfNeededAsync();
    }
}
