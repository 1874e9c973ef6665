/*
 * Starts the wild reels animation once new spin data arrives, and only when that data holds
 * WildReelsAnimationData. It attaches the provider's view to the scene, then awaits the cover
 * animation using the count and type from that data. It returns a result built from the token
 * state. The matching remove node later reveals and detaches the same view.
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
    internal class WildReelsAnimationApplyNode : IFlowNode<EmptyNodeResult>
    {
        private readonly IWildReelsAnimationProvider _animationProvider;

        public WildReelsAnimationApplyNode(IWildReelsAnimationProvider animationProvider)
        {
            _animationProvider = animationProvider;
        }

        public static readonly FlowTaskSource<WildReelsAnimationApplyNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<WildReelsAnimationApplyNode, EmptyNodeResult>.
                WithTask<GetNewDataNode, NewDataResult>(
                    static (s, a, p, t) => s.ExecuteAsync(a, p, t), AnimationDataPresentPredicate);

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
        {
            // GetFirstOfType is called without a default because AnimationDataPresentPredicate
            // only lets this node run when the data is present.
            var currentAnimationData = newData.Data.GetFirstOfType<WildReelsAnimationData>();

            // The view must be in the scene before the cover starts, so attaching comes first.
            _animationProvider.AttachScene(apparatus);
            await _animationProvider.CoverAsync(currentAnimationData.WildReelsCount, currentAnimationData.Type);

            return EmptyNodeResult.FromTokenState(token);
        }


        public static bool AnimationDataPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<WildReelsAnimationData>();
        }
    }
    #pragma warning restore CS1591
}
