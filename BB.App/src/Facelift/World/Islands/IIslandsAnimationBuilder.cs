/*
 * Declares building a Flow for an islands scroll view, given a cancellation token.
 */
using System.Threading;
using BB.App.Facelift.World.Islands.Views;
using Core.Utils;

namespace BB.App.Facelift.World.Islands
{
    public interface IIslandsAnimationBuilder
    {
        Flow BuildAnimationFlow(IIslandsScrollView view, CancellationToken token);
    }
}
