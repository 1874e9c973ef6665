/*
 * Creates a TimeCounterFinishedAction for any component; the building component, DTO and parent
 * are ignored, so every call returns a new, identical action.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Modules.TimeCounter.Actions
{
    public class TimeCounterFinishedActionFactory : IComponentActionFactory
    {
        public ActionType SupportedActionType => ActionType.TimeCounterFinished;
        public ActionModel Create(ComponentModel buildingComponent, ComponentDataDto componentDataDto, ComponentModel parentComponent)
        {
            return new TimeCounterFinishedAction();
        }
    }
}
