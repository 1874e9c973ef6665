/*
 * Credits animator contract. A caller registers a mode, a view context and a callback that plays
 * the fly animation against a credits widget, and gets a disposable back. Result exposes a task
 * that can be awaited separately.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.TopPanel.Widgets.Credits.Views;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator
{
    public interface IChefCollectCreditsAnimator
    {
        Task<IDisposable> RegisterAnimationAsync(ChefCollectCreditsAnimationMode animationMode,
            Func<ICreditsWidgetView, Task> playFlyCreditsAnimation, IViewContext viewContext,
            CancellationToken cancellationToken);
        Task Result { get; }
        
    }
}
