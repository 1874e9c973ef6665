using BB.Controllers;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Features.PickGames.Common.Controllers.Events;
using BB.Slots.Machines.Game862.Services;

namespace BB.Slots.Machines.Game862.Components
{
    /// <summary>
    /// Module for the pick game that registers no flow or processors and only flags a pending
    /// progressive level change.
    /// </summary>
    internal class OzPickGameModuleComponent : ModuleComponentBase
    {
        private readonly IOzProgressiveLevelUpdater _progressiveLevelUpdater;

        public OzPickGameModuleComponent(
            IReelsFlowRegistrator flowRegistrator,
            IFlowProcessorsRegistrator processorsRegistrator,
            IOzProgressiveLevelUpdater progressiveLevelUpdater)
            : base(flowRegistrator, processorsRegistrator)
        {
            _progressiveLevelUpdater = progressiveLevelUpdater;
        }
        
        protected override void RegisterFlow()
        {
        }

        // Workaround to prevent default ModuleComponentBase behavior
        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
        }

        // handle events received by module
        protected override bool HandleEvent(IEvent e)
        {
            // handles events that alter progressive; marks the need to update progressive info once the return animation is finished
            if (e is PickGameCompletedEvent)
            {
                // Only the flag is set here; the level update is left to whoever reads it after
                // the return animation.
                _progressiveLevelUpdater.IsNextLevelAchieved = true;
            }

            // Returns the base result, so this override never marks an event handled by itself.
            return base.HandleEvent(e);
        }
    }
}
