using BB.Controllers;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Features.PickGames.Common.Controllers.Events;
using BB.Slots.Machines.Game862.Services;

namespace BB.Slots.Machines.Game862.Flow.Modules.PickGame.Components
{
    /// <summary>
    /// Module for the pick game that registers no flow or processors of its own and only reacts to
    /// events.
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
        
        /// <summary>
        /// Left empty so the module adds no reel flow steps.
        /// </summary>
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
                // Sets a flag only; the progressive update itself runs later, after the return
                // animation, so nothing is shown here.
                _progressiveLevelUpdater.IsNextLevelAchieved = true;
            }

            // The base handler still runs, so its return value decides whether the event counts as
            // handled.
            return base.HandleEvent(e);
        }
    }
}
