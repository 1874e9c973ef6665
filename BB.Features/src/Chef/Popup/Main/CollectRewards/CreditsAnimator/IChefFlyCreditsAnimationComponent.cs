/*
 * Disposable component that plays a credits fly animation from a scene node toward a credits
 * widget, taking a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.TopPanel.Widgets.Credits.Views;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator
{
    public interface IChefFlyCreditsAnimationComponent : IDisposable
    {
        public Task PlayAnimationAsync(ICreditsWidgetView widget, AbstractNode fromNode, CancellationToken token);
    }
}
