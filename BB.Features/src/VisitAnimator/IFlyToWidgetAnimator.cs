/*
 * Contract for animating a list of fly views from a source node, with an integer delay and
 * cancellation. The second overload adds a callback for the first arrival, which receives a
 * container node and returns a task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.VisitAnimator.View;
using Monosyne.Scene.V3;

namespace BB.Features.VisitAnimator
{
    public interface IFlyToWidgetAnimator
    {
        Task PlayAsync(
            IReadOnlyList<IFlyView> flyViews,
            AbstractNode flyFrom,
            int flyDelay,
            IViewContext viewContext,
            CancellationToken token);

        Task PlayAsync(
            IReadOnlyList<IFlyView> flyViews,
            AbstractNode flyFrom,
            int flyDelay,
            System.Func<ContainerNode, Task> onFirstArrived,
            IViewContext viewContext,
            CancellationToken token);
    }
}
