/*
 * Ends the wild reels animation for a spin whose new data holds WildReelsAnimationData. It awaits
 * the reveal with the same count and type that the apply node passed to its cover, then detaches
 * the view from the scene. This node never uses the apparatus, so its task source drops that
 * argument.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Reels;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Data;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Services;

namespace BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Nodes
{
    #pragma warning disable CS1591
    internal class WildReelsAnimationRemoveNode : IFlowNode<EmptyNodeResult>
    {
        private readonly IWildReelsAnimationProvider _animationProvider;

        public WildReelsAnimationRemoveNode(IWildReelsAnimationProvider animationProvider)
        {
            _animationProvider = animationProvider;
        }

        public static readonly FlowTaskSource<WildReelsAnimationRemoveNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<WildReelsAnimationRemoveNode, EmptyNodeResult>.
                WithTask<GetNewDataNode, NewDataResult>(
                    static (s, a, p, t) => s.ExecuteAsync(p, t), AnimationDataPresentPredicate);

        private async Task<EmptyNodeResult> ExecuteAsync(NewDataResult newData, CancellationToken token)
        {
            var currentAnimationData = newData.Data.GetFirstOfType<WildReelsAnimationData>();

            await _animationProvider.RevealAsync(currentAnimationData.WildReelsCount, currentAnimationData.Type);
            // RemoveScene runs only after the reveal task completes, which keeps the view in the
            // scene for the whole reveal.
            _animationProvider.RemoveScene();

            return EmptyNodeResult.FromTokenState(token);
        }

        public static bool AnimationDataPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<WildReelsAnimationData>();
        }
    }
    #pragma warning restore CS1591
}
