/*
 * Login rewards fly animator. RegisterAnimationAsync takes the widget items, a stars view, a
 * source node, a fly delay in milliseconds and a view context, and yields an IDisposable. Result
 * exposes a task the caller can await.
 */
namespace BB.Features.LoginRewards.Infra
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.LoginRewards.Views;
    using Monosyne.Scene.V3;

    public interface ILoginRewardsAnimator
    {
        Task Result { get; }

        Task<System.IDisposable> RegisterAnimationAsync(
            System.Collections.Generic.IReadOnlyList<ILoginRewardsWidgetItemView> widgetItemView,
            ILoginRewardsWidgetStarsView starsView,
            ContainerNode fromNode,
            int flyDelayMs,
            IViewContext viewContext,
            CancellationToken token);
    }
}
