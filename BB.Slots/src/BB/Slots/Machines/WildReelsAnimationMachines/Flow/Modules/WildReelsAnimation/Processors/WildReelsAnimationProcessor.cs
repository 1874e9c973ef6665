/*
 * Turns a spin result into WildReelsAnimationData by checking three frame kinds in a fixed order:
 * WildReelsSpinFrameModel, then WildReelsFrameModel, then AnimatingReelsFrameModel. The first
 * frame found with a non-empty group array is used, and its array length becomes the count. Only
 * the animating frame also passes an animation type. If no frame qualifies, the shared empty
 * processor data is returned, so the animation nodes' presence check finds no
 * WildReelsAnimationData and they do not run.
 */
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Data;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation;
using BB.Utils;

namespace BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Processors
{
    #pragma warning disable CS1591
    internal class WildReelsAnimationProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var wildFrame = data.Frames.GetFirstOfTypeOrDefault<WildReelsSpinFrameModel>();
            if (wildFrame != null)
            {
                // A null or empty group array counts as zero. A frame with 3 groups yields a count
                // of 3, while a frame with none falls through to the next frame kind.
                int wildReelsCount = wildFrame.WildCellGroups.IsNullOrEmpty() ? 0 : wildFrame.WildCellGroups.Length;
                if (wildReelsCount > 0)
                {
                    return new WildReelsAnimationData(wildReelsCount);
                }
            }

            var legacyWildFrame = data.Frames.GetFirstOfTypeOrDefault<WildReelsFrameModel>();
            if (legacyWildFrame != null)
            {
                int wildReelsCount = legacyWildFrame.WildCellGroups.IsNullOrEmpty() ? 0 : legacyWildFrame.WildCellGroups.Length;
                if (wildReelsCount > 0)
                {
                    return new WildReelsAnimationData(wildReelsCount);
                }
            }

            var animationFrame = data.Frames.GetFirstOfTypeOrDefault<AnimatingReelsFrameModel>();
            if (animationFrame != null)
            {
                int wildCellsCount = animationFrame.CellGroups.IsNullOrEmpty() ? 0 : animationFrame.CellGroups.Length;
                if (wildCellsCount > 0)
                {
                    // Only this branch sets the type; the two wild reel branches leave it at the
                    // empty default.
                    return new WildReelsAnimationData(wildCellsCount, animationFrame.AnimationType);
                }
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
    #pragma warning restore CS1591
}
