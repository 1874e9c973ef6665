/*
 * Module component that registers no flow of its own. It only replaces the two shared scatter game
 * processors with this machine's versions, which tag each scatter game with its type.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PickGame.Processors;
using BB.Slots.Machines.Game788.Processors;

namespace BB.Slots.Machines.Game788.Components
{
    internal class PenguinPartyModuleComponent : ModuleComponentBase
    {
        public PenguinPartyModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator)
            : base(flowRegistrator, processorsRegistrator)
        {
        }


        /// <summary>
        /// Left empty because this module adds no flow steps.
        /// </summary>
        protected override void RegisterFlow()
        {
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            // Start and restore are both replaced, so a new scatter game and a resumed one are
            // tagged by the same index rule.
            processorsRegistrator.ReplaceProcessor<ScatterGameStartProcessor, PenguinPartyScatterGameStartProcessor>();
            processorsRegistrator.ReplaceProcessor<ScatterGameRestoreProcessor, PenguinPartyScatterGameRestoreProcessor>();
        }
    }
}
